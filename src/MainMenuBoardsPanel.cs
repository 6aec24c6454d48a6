using UnityEngine;

/// <summary>
/// The main menu's boards panel. Its sale sticker shows while a board that the user does not own
/// is on sale.
/// </summary>
public class MainMenuBoardsPanel : MonoBehaviour
{
    public GameObject saleSticker;

    private Game game;

    public void Initialize(GameMenu gameMenu)
    {
        game = gameMenu.Game;
    }

    public void UpdateSaleSticker()
    {
        bool onSale = false;
        foreach (BoardDefinition board in game.Director.boardDatabase.entities)
        {
            InAppProductTactileInfo info = game.Director.ConfigurationManager.Config.FindInAppProductInfoFromPartialId(board.PartialIAPIdentifier);
            onSale |= info != null && info.OnSale != null && game.Director.UserSettings.Boards.GetEntityFromDefinition(board) == null;
        }
        saleSticker.SetActive(onSale);
    }
}
