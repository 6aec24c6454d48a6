/*
 * Welcome screen with New York and Rio theme icons. exit holds -1 while the screen is open. A
 * close click sets it to 1, which Finished and ExitCode report until Show resets it.
 */
using UnityEngine;

public class WelcomeBoardsView : View, IGameView
{
    public TravelThemeIcon newYork;
    public TravelThemeIcon rio;

    Game game;
    int exit = -1;

    public void Initialize(GameMenu gameMenu)
    {
        this.game = gameMenu.Game;

        this.newYork.SetTheme(ThemeTypes.NewYork);
        this.rio.SetTheme(ThemeTypes.Rio);
    }

    public void Show()
    {        
        this.exit = -1;
    }

    void CloseClicked(UIEvent e)
    {
        // Clicks after the first are ignored, so ExitCode keeps its first value.
        if (exit != -1)
            return;

        this.exit = 1;
        
    }

    public bool Finished { get { return exit != -1; } }
    public int ExitCode { get { return exit; } }

}
