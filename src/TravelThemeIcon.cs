using UnityEngine;

/// <summary>
/// Shows a theme's icon and name.
/// </summary>
public class TravelThemeIcon : MonoBehaviour
{
    public UILabel nameLabel;

    public ThemeTypes Theme { get; private set; }

    public void SetTheme(ThemeTypes theme)
    {
        Theme = theme;
        nameLabel.text = Language.Get(theme.ToString().ToUpper());
    }
}
