/// <summary>
/// Knows the theme that the game is in.
/// </summary>
public class ThemeManager
{
    public static readonly ThemeManager Instance = new ThemeManager();

    public ThemeTypes CurrentTheme { get; set; }
}
