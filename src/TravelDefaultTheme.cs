/*
 * Represents one theme in a travel list. It shows a travel button for a theme that isn't current,
 * a you-are-here marker for the current one, and asks the game to travel when clicked.
 */
using UnityEngine;

public class TravelDefaultTheme : MonoBehaviour
{

    public GameObject travelButton;
    public TravelThemeIcon icon;
    public GameObject youAreHere;

    Game game;
    ThemeTypes theme;

	public void Initialize(Game game, ThemeTypes theme)
	{
	    this.game = game;
	    this.theme = theme;
        this.icon.SetTheme(theme);
	}

    public void UpdateUI()
    {
        // The comparison is made only when UpdateUI is called, so it must be called again after
        // the current theme changes.
        this.travelButton.SetActive(theme != ThemeManager.Instance.CurrentTheme);
        this.youAreHere.SetActive(theme == ThemeManager.Instance.CurrentTheme);
    }

    void TravelButtonClicked(UIEvent e)
    {
        game.TravelToTheme(theme);
    }
}
