using System.Collections;
using UnityEngine;

/// <summary>
/// The main menu's boards panel: the upgrade button for a board, the user's board in use when the
/// tab shows. Its sale sticker shows while a board that the user does not own is on sale.
/// </summary>
public class MainMenuBoardsPanel : MonoBehaviour
{
    public GameObject saleSticker;
    public MainMenuBoardsUpgradeButton upgradeButton;

    private Game game;
    private BoardDefinition shown;

    public void Initialize(GameMenu gameMenu)
    {
        game = gameMenu.Game;
        upgradeButton.Initialize(gameMenu);
        upgradeButton.BuyClicked += button => FiberCtrl.Pool.Run(Buy(shown));
        upgradeButton.UpgradeClicked += button => FiberCtrl.Pool.Run(Upgrade(shown));
    }

    private void TabShown()
    {
        ShowBoard(game.Director.UserSettings.Boards.Current.Definition);
    }

    public void ShowBoard(BoardDefinition board)
    {
        shown = board;
        upgradeButton.UpdateBoard(game.Director.UserSettings.Boards.GetEntityFromDefinition(board), board);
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

    /// <summary>
    /// Once paid, the user owns the board and rides it.
    /// </summary>
    private IEnumerator Buy(BoardDefinition board)
    {
        bool paid = false;
        yield return PricedPurchase.Pay(game.Director, board.PartialIAPIdentifier, board.bucksPrice, board.coinPrice, result => paid = result);
        if (paid)
        {
            UserSettings settings = game.Director.UserSettings;
            settings.Boards.Current = settings.Boards.Create(board);
            settings.Save();
            game.Director.GameEventManager.FireEvent(GameEventType.BuyBoard);
        }
        ShowBoard(board);
    }

    private IEnumerator Upgrade(BoardDefinition board)
    {
        Board owned = game.Director.UserSettings.Boards.GetEntityFromDefinition(board);
        int price = game.Director.boardDatabase.GetUpgradePrice(board.rarity, owned.Level);
        yield return IAPHelper.DoSoftCurrencyPurchase(game.Director, price, error =>
        {
            if (error == null)
            {
                owned.Level++;
                game.Director.UserSettings.Save();
            }
        });
        ShowBoard(board);
    }
}
