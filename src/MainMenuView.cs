/// <summary>
/// The main menu: the boards panel and what else the menu shows.
/// </summary>
public class MainMenuView : View, IGameView
{
    public MainMenuBoardsPanel boards;

    public void Initialize(GameMenu gameMenu)
    {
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
}
