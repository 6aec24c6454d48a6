/*
 * Welcome screen whose exit code starts at -1 and becomes 1 on the first close click. Show resets
 * it, and Finished reports when it is set.
 */
using UnityEngine;

public class WelcomeView : View, IGameView
{

    Game game;
    int exit = -1;

    public void Initialize(GameMenu gameMenu)
    {
        this.game = gameMenu.Game;
    }

    public void Show()
    {
        this.exit = -1;
    }

    void CloseClicked(UIEvent e)
    {
        if (exit != -1)
            return;

        this.exit = 1;

    }

    public bool Finished { get { return exit != -1; } }
    public int ExitCode { get { return exit; } }

}
