/// <summary>
/// The main menu: its tabs show the character browser or the boards panel.
/// </summary>
public class MainMenuView : View, IGameView
{
    public UITab tabs;
    public MainMenuCharacters characters;
    public MainMenuBoardsPanel boards;

    private Game game;

    public void Initialize(GameMenu gameMenu)
    {
        game = gameMenu.Game;
        characters.Initialize(game);
        boards.Initialize(gameMenu);
        tabs.TabIndexChanged += ShowTab;
    }

    public bool Finished
    {
        get { return false; }
    }

    public void Show(bool firstTime)
    {
        characters.Refresh();
        ShowTab(tabs.TabIndex);
        boards.UpdateSaleSticker();
    }

    /// <summary>
    /// Tab 0 is the character browser, tab 1 the boards panel. The browser is refreshed when shown, as
    /// TabHidden hid its buy button.
    /// </summary>
    private void ShowTab(int index)
    {
        (index == 0 ? boards.gameObject : characters.gameObject).SendMessage("TabHidden", null);
        characters.gameObject.SetActive(index == 0);
        boards.gameObject.SetActive(index != 0);
        (index == 0 ? characters.gameObject : boards.gameObject).SendMessage("TabShown", null);
        if (index == 0)
        {
            characters.Refresh();
        }
    }

    public void FacebookLoginClicked(UIEvent e)
    {
        game.Director.FacebookClient.Login();
    }
}
