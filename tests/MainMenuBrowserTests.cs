/*
 * Checks the main menu's character browser and boards panel in a started game, clicking buttons by
 * their message names and reading labels and active flags. Browser returns the characters panel of
 * the main menu view. The tests step that panel through Matt, Mia, Leo, Zoe and Sam, and it wraps
 * at either end. Between moves they wait a second with TestGame.Frames so the carousel's slide
 * finishes. Purchases, outfit changes and upgrades are then checked in the currency, the saved
 * UserSettings string and the carousel.
 */
using UnityEngine;
using Xunit;

public class MainMenuBrowserTests
{
    static MainMenuCharacters Browser(Game game)
    {
        return game.GameMenu.GetView<MainMenuView>().characters;
    }

    [Fact]
    public void BrowseTheCharacters()
    {
        Game game = TestGame.Start();
        MainMenuCharacters browser = Browser(game);
        // Matt, owned from the start, can be played and has outfits.
        Assert.Equal(("MATT", "NO SPECIAL ABILITY"), (browser.nameLabel.text, browser.specialAblilityLabel.text));
        Assert.Equal((true, false, true), (browser.playButton.activeSelf, browser.buyButton.activeSelf, browser.outfitsButtonPivot.activeSelf));

        // Moving on to Mia prints a CharacterShown analytics line, which Printed captures.
        string log = TestGame.Printed(() => browser.gameObject.SendMessage("NextClicked", new UIEvent()));
        Assert.Equal("Analytics: CharacterShown Mia", log);
        Assert.Equal(("MIA", false, true), (browser.nameLabel.text, browser.buyButton.activeSelf, browser.descriptionButton.activeSelf));
        // A second passes before each click so the carousel slide finishes, because a move made
        // during a slide is ignored.
        TestGame.Frames(1);
        TestGame.Click(browser, "PrevClicked");
        Assert.Equal(("MATT", true), (browser.nameLabel.text, browser.playButton.activeSelf));
        TestGame.Frames(1);
        // Back from Matt wraps round to Sam, the last character.
        TestGame.Click(browser, "PrevClicked");
        Assert.Null(game.Director.Sounds.characterMenuRun.Play());
        // Showing Sam switches the menu music to the clip named after him.
        Assert.Equal("Sam", game.MusicPlayer.source.clip.name);
        // Sam is unowned and sold for real money, so the buy button and the IAP price show while
        // play and outfits are hidden.
        Assert.Equal(("SAM", "COIN MAGNET", "$2.99"), (browser.nameLabel.text, browser.specialAblilityLabel.text, browser.iapPrice.text));
        Assert.Equal((false, true, true, false), (browser.playButton.activeSelf, browser.buyButton.activeSelf, browser.iapPivot.activeSelf, browser.outfitsButtonPivot.activeSelf));
        TestGame.Frames(1);
        TestGame.Click(browser, "PrevClicked");
        // Zoe is priced in bucks.
        Assert.Equal(("40", true, false), (browser.bucksPrice.text, browser.bucksPivot.activeSelf, browser.iapPivot.activeSelf));
        TestGame.Frames(1);
        TestGame.Click(browser, "PrevClicked");
        // Leo is priced in coins, shown with a thousands separator.
        Assert.Equal(("25,000", true, false), (browser.coinsPrice.text, browser.coinsPivot.activeSelf, browser.bucksPivot.activeSelf));

        // A character level-up refreshes the browser only while it is on screen.
        browser.nameLabel.text = "";
        // The label was blanked first, so only a refresh caused by the event can restore LEO.
        game.Director.GameEventManager.FireEvent(GameEventType.LevelUpCharacter);
        Assert.Equal("LEO", browser.nameLabel.text);
        UIButtonSimple[] tabs = game.GameMenu.GetView<MainMenuView>().tabs.GetComponentsInChildren<UIButtonSimple>(true);
        // Tab 1 switches to another panel and hides the browser.
        TestGame.Click(tabs[1], "OnClick");
        Assert.False(browser.gameObject.activeSelf);
        browser.nameLabel.text = "";
        game.Director.GameEventManager.FireEvent(GameEventType.LevelUpCharacter);
        Assert.Equal("", browser.nameLabel.text);

        // Back on the characters tab, the unowned character shows its buy button again.
        TestGame.Click(tabs[0], "OnClick");
        Assert.Equal(("LEO", true, false), (browser.nameLabel.text, browser.buyButton.activeSelf, browser.playButton.activeSelf));
    }

    [Fact]
    public void BuyTheCharacterShown()
    {
        Game game = TestGame.Start();
        MainMenuCharacters browser = Browser(game);
        var menu = game.GetGameState<GameStateMainMenu>(Game.State.MainMenu);
        // Leo, entities[2], is two steps forward from Matt.
        CharacterDefinition leo = game.Director.characterDatabase.entities[2];
        TestGame.Click(browser, "NextClicked");
        TestGame.Frames(1);
        TestGame.Click(browser, "NextClicked");
        Assert.Equal((false, true), (browser.playButton.activeSelf, browser.buyButton.activeSelf));

        // Too few coins: the alert; a second click while it waits starts nothing.
        TestGame.Click(browser, "BuyClicked");
        TestGame.Click(browser, "BuyClicked");
        // Button0 dismisses the alert with no purchase made.
        TestGame.Click(game.GameMenu.GetView<PlatformAlertView>(), "Button0Clicked");
        Assert.False(game.GameMenu.GetView<PlatformAlertView>().gameObject.activeSelf);
        Assert.Null(game.Director.UserSettings.Characters.GetEntityFromDefinition(leo));

        game.Director.UserSettings.Currency.Coins = 30000;
        // 30000 coins cover Leo's 25,000 price, leaving 5000.
        string log = TestGame.Printed(() => TestGame.Click(browser, "BuyClicked"));
        Assert.Equal("Analytics: CharacterPurchased Leo", log);
        Assert.NotNull(game.Director.UserSettings.Characters.GetEntityFromDefinition(leo));
        Assert.Equal(5000, game.Director.UserSettings.Currency.Coins);
        // The purchase is saved to PlayerPrefs at once.
        Assert.Contains("\"id\":\"Leo\"", PlayerPrefs.GetString("UserSettings"));
        // The carousel's active character plays its Buy animation.
        Assert.True(menu.ActiveCharacter.animator.IsPlaying("Buy"));
        Assert.Equal((true, false), (browser.playButton.activeSelf, browser.buyButton.activeSelf));
    }

    [Fact]
    public void ChooseAnOutfit()
    {
        Game game = TestGame.Start();
        Character matt = game.Director.UserSettings.Characters.Current;
        OutfitsView outfits = game.GameMenu.GetView<OutfitsView>();
        // The outfits button opens the outfits view for the current character, Matt, with one item
        // for each outfit.
        TestGame.Click(Browser(game), "OutfitsButtonClicked");
        OutfitsViewItem[] items = outfits.list.GetComponentsInChildren<OutfitsViewItem>(false);
        Assert.Equal(new[] { "Street", "Winter" }, System.Array.ConvertAll(items, i => i.nameLabel.text));
        // Picking Winter closes the view and sets the outfit on the character and on its skin
        // model, then saves it.
        TestGame.Click(items[1], "ItemClicked");
        Assert.False(outfits.gameObject.activeSelf);
        Assert.Equal(("Winter", "Winter"), (matt.CurrentOutfit, matt.Definition.SkinModel.outfit));
        Assert.Contains("\"outfit\":\"Winter\"", PlayerPrefs.GetString("UserSettings"));

        TestGame.Click(Browser(game), "OutfitsButtonClicked");
        // When the list is opened again, it marks the worn outfit.
        Assert.True(outfits.list.GetComponentsInChildren<OutfitsViewItem>(false)[1].wornMark.activeSelf);
        // Closing without a pick leaves the outfit as it was.
        TestGame.Click(outfits, "CloseClicked");
        Assert.Equal("Winter", matt.CurrentOutfit);
    }

    [Fact]
    public void BoardsPanel()
    {
        Game game = TestGame.Start();
        MainMenuView view = game.GameMenu.GetView<MainMenuView>();
        // Tab 1 opens the boards panel, whose upgrade button starts on the current board.
        TestGame.Click(view.tabs.GetComponentsInChildren<UIButtonSimple>(true)[1], "OnClick");
        MainMenuBoardsUpgradeButton button = view.boards.upgradeButton;
        BoardDatabase boards = game.Director.boardDatabase;
        // The Classic board's next upgrade gives +5% for 500 coins.
        Assert.Equal(("+5%", "500", false), (button.bonusToGetLabel.text, button.upgradePriceLabel.text, button.maxedOutPivot.activeSelf));

        view.boards.ShowBoard(boards.entities[1]);
        // Board 1 is on sale as an in-app purchase at 50% off, with its full 1,000 shown greyed
        // out.
        Assert.Equal(("+20%", "$1.99", "-50%", "1,000"), (button.bonusToGetLabel.text, button.inAppPriceLabel.text, button.salePercentageOffLabel.text, button.greyedOutPriceLabel.text));
        Assert.True(button.InAppPivot.activeSelf && button.salePivot.activeSelf && button.GreyedOutButton.activeSelf);
        view.boards.ShowBoard(boards.entities[3]);
        Assert.Equal(("30", true, false), (button.buyBucksPriceLabel.text, button.bucksPivot.activeSelf, button.InAppPivot.activeSelf));

        // Buying a board: owned, in use, saved, and the carousel carries it.
        game.Director.UserSettings.Currency.Coins = 6000;
        // 6000 coins buy board 2 for 5,000, leaving 1000.
        view.boards.ShowBoard(boards.entities[2]);
        Assert.Equal(("5,000", true), (button.buyCoinsPriceLabel.text, button.coinsPivot.activeSelf));
        TestGame.Click(button, "Buy");
        Board scooter = game.Director.UserSettings.Boards.Current;
        Assert.Equal(("Scooter", 1000), (scooter.Definition.Name, game.Director.UserSettings.Currency.Coins));
        // Element 0 of GetComponentsInChildren is the pivot's own transform, so element 1 is the
        // board model created under it.
        Assert.Equal("Scooter(Clone)", TestGame.Carousel(game.Director.UserSettings.Characters.Current.Definition).boardPivot.GetComponentsInChildren<Transform>(true)[1].name);
        // The upgrade button now shows the new board's first upgrade.
        Assert.Equal(("+5%", "500"), (button.bonusToGetLabel.text, button.upgradePriceLabel.text));

        // Upgrades up to the last level, then the maxed-out pivot.
        scooter.Level = 2;
        // From level 2 the upgrade costs all 2000 coins and reaches level 3, the last level.
        game.Director.UserSettings.Currency.Coins = 2000;
        TestGame.Click(button, "Upgrade");
        Assert.Equal((3, 0), (scooter.Level, game.Director.UserSettings.Currency.Coins));
        Assert.Contains("\"level\":3", PlayerPrefs.GetString("UserSettings"));
        Assert.True(button.maxedOutPivot.activeSelf);
        // Once the board is maxed out, no label under the button is active.
        Assert.Empty(button.GetComponentsInChildren<UILabel>(false));
    }
}
