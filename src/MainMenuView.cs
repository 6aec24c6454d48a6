/// <summary>
/// The main menu: the boards panel and what else the menu shows.
/// </summary>
public class MainMenuView : View, IGameView
{
    public MainMenuBoardsPanel boards;

    private Game game;

    public void Initialize(GameMenu gameMenu)
    {
        game = gameMenu.Game;
        boards.Initialize(gameMenu);
    }

    public bool Finished
    {
        get { return false; }
    }

    public void Show(bool firstTime)
    {
        boards.UpdateSaleSticker();
    }

    public void FacebookLoginClicked(UIEvent e)
    {
        game.Director.FacebookClient.Login();
    }
}
