/// <summary>
/// The cities the game's levels are set in; the game starts in the first.
/// </summary>
public enum ThemeTypes
{
    NewYork,
    Rio
}
