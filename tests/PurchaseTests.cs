/*
 * Drives the purchase helpers through a running test game. Each test starts a fresh game, runs a
 * helper coroutine on the shared fiber pool, advances frames, and then clicks the views that pop
 * up by sending their handler messages. Results come back through callbacks that overwrite a local
 * sentinel such as "none", so an unchanged sentinel proves that no callback fired. Coins, bucks,
 * owned characters and the saved UserSettings string in PlayerPrefs are checked after each step,
 * so the order of clicks and frame advances matters.
 */
using UnityEngine;
using Xunit;

public class PurchaseTests
{
    /// <summary>
    /// True while view T is active in the menu; used to see whether a progress or message box is
    /// still up after frames advance.
    /// </summary>
    static bool Shown<T>(Game game) where T : View
    {
        return game.GameMenu.GetView<T>().gameObject.activeSelf;
    }

    /// <summary>
    /// Starts the coroutine on the fiber pool, then advances 0.2 s of frames (two 0.1 s steps
    /// through TestGame.Frames), which is enough for the helper to reach its first view or to
    /// finish.
    /// </summary>
    static void Run(System.Collections.IEnumerator routine)
    {
        FiberCtrl.Pool.Run(routine);
        TestGame.Frames(0.2f);
    }

    [Fact]
    public void SoftCurrencyPurchase()
    {
        Game game = TestGame.Start();
        Currency currency = game.Director.UserSettings.Currency;
        currency.Coins = 1000;
        // The sentinel is not null because a successful purchase reports null; Assert.Null then
        // proves that the callback ran.
        object result = "none";
        Run(IAPHelper.DoSoftCurrencyPurchase(game.Director, 400, r => result = r));
        Assert.Null(result);
        // 1000 - 400 = 600, and the same value is already written into the saved settings string.
        Assert.Equal(600, currency.Coins);
        Assert.Contains("\"coins\":600", PlayerPrefs.GetString("UserSettings"));

        // Too few: the alert offers the pack that covers the gap; the store answers unpaid.
        result = "none";
        Run(IAPHelper.DoSoftCurrencyPurchase(game.Director, 3000, r => result = r));
        PlatformAlertView alert = game.GameMenu.GetView<PlatformAlertView>();
        // 3000 needed - 600 held = 2400 short, and the offer names a 5000-coin pack.
        Assert.Equal(("Not enough coins", "You need 2400 more coins. Buy 5000 coins for $0.99?"), (alert.titleLabel.text, alert.messageLabel.text));
        Assert.Equal(("Cancel", "Buy"), (alert.button0Label.text, alert.button1Label.text));
        // Button1 is "Buy". Only one 0.1 s frame runs next, so the progress view can be caught
        // while the store request is still pending.
        game.GameMenu.GetView<PlatformAlertView>().gameObject.SendMessage("Button1Clicked", new UIEvent());
        Host.Frame(0.1f);
        Assert.True(Shown<ProgressView>(game));
        Assert.Equal("Purchasing...", game.GameMenu.GetView<ProgressView>().messageLabel.text);
        TestGame.Frames(0.2f);
        Assert.False(Shown<ProgressView>(game));
        Assert.Equal("The purchase failed.", game.GameMenu.GetView<MessageBoxView>().messageLabel.text);
        // The callback has not fired yet: a failure shows a message box first, and the result
        // arrives only after it is closed.
        Assert.Equal("none", result);
        TestGame.Click(game.GameMenu.GetView<MessageBoxView>(), "CloseClicked");
        // After the close the callback reports "Not enough coins", and the balance stays at 600.
        Assert.Equal(("Not enough coins", 600), (result, currency.Coins));

        result = "none";
        Run(IAPHelper.DoSoftCurrencyPurchase(game.Director, 3000, r => result = r));
        // Button0 is "Cancel". The callback fires at once with the same result, and neither the
        // progress view nor a message box is shown.
        TestGame.Click(game.GameMenu.GetView<PlatformAlertView>(), "Button0Clicked");
        Assert.Equal("Not enough coins", result);
        Assert.False(Shown<ProgressView>(game) || Shown<MessageBoxView>(game));
    }

    [Fact]
    public void HardCurrencyPurchase()
    {
        Game game = TestGame.Start();
        Currency currency = game.Director.UserSettings.Currency;
        // 10 bucks held against a price of 30 in every call below.
        currency.Diamonds = 10;
        object result = "none";

        // Without a session the out-of-bucks view comes first: Close and Login end without a callback.
        Run(IAPHelper.DoHardCurrencyPurchase(game.Director, 30, r => result = r));
        // Closing the out-of-bucks view ends the helper without showing the platform alert.
        TestGame.Click(game.GameMenu.GetView<OutOfBucksView>(), "CloseClicked");
        Assert.False(Shown<PlatformAlertView>(game));
        Run(IAPHelper.DoHardCurrencyPurchase(game.Director, 30, r => result = r));
        TestGame.Click(game.GameMenu.GetView<OutOfBucksView>(), "LoginClicked");
        // LoginClicked leaves a valid Facebook session, but there is still no callback, so result
        // keeps its sentinel.
        Assert.True(game.Director.FacebookClient.IsSessionValid);
        Assert.Equal("none", result);

        // With a session: straight to the alert; a paid pack covers the price.
        Run(IAPHelper.DoHardCurrencyPurchase(game.Director, 30, r => result = r));
        // 30 - 10 = 20 short, and the offered pack is exactly 20 bucks.
        Assert.Equal("You need 20 more bucks. Buy 20 bucks for $0.99?", game.GameMenu.GetView<PlatformAlertView>().messageLabel.text);
        // Without this approval the test store answers unpaid, as in the coin test.
        game.Director.InAppPurchaseManager.ApproveNextPurchase();
        TestGame.Click(game.GameMenu.GetView<PlatformAlertView>(), "Button1Clicked");
        // The paid pack adds 20 to the 10 held, the 30 price is then paid, leaving 0, and the
        // callback receives null.
        Assert.Equal((null, 0), (result, currency.Diamonds));
    }

    [Fact]
    public void InAppPurchaseRestoreAndCheapestPacks()
    {
        Game game = TestGame.Start();
        GameDirector director = game.Director;
        // Asking for 100000 coins yields the 30000 pack, so the lookup does not demand a pack that
        // covers the whole amount.
        InAppProduct pack = director.InAppPurchaseManager.GetInAppProductForNeededCoins(100000);
        Assert.Equal(30000, pack.Amount);
        // Starts as Cancelled so that the later Failed proves the callback ran only once the
        // message box closed.
        InAppPurchaseStatus status = InAppPurchaseStatus.Cancelled;
        Run(IAPHelper.DoInAppPurchase(director, pack, s => status = s));
        // Unapproved purchase: a message box is up, and status still holds the sentinel.
        Assert.True(Shown<MessageBoxView>(game));
        Assert.Equal(InAppPurchaseStatus.Cancelled, status);
        TestGame.Click(game.GameMenu.GetView<MessageBoxView>(), "CloseClicked");
        Assert.Equal(InAppPurchaseStatus.Failed, status);

        director.InAppPurchaseManager.ApproveNextPurchase();
        Run(IAPHelper.DoInAppPurchase(director, pack, s => status = s));
        // Approved: status is Purchased, and the 30000 coins land on an empty balance.
        Assert.Equal((InAppPurchaseStatus.Purchased, 30000), (status, director.UserSettings.Currency.Coins));

        bool? restored = null;
        // Run directly instead of through Run, so that a single 0.1 s frame can catch the progress
        // message.
        FiberCtrl.Pool.Run(IAPHelper.RestoreAppPurchases(director, r => restored = r));
        Host.Frame(0.1f);
        Assert.Equal("Restoring purchases...", game.GameMenu.GetView<ProgressView>().messageLabel.text);
        TestGame.Frames(0.2f);
        Assert.True(restored);
        Assert.False(Shown<MessageBoxView>(game) || Shown<ProgressView>(game));

        int calls = 0;
        director.InAppPurchaseManager.ApproveNextPurchase();
        // The cheapest coin pack adds 5000 here: 30000 + 5000 = 35000, with one callback.
        Run(IAPHelper.DoPurchaseCheapestCoinPack(director, () => calls++));
        Assert.Equal((1, 35000), (calls, director.UserSettings.Currency.Coins));
        // No approval this time. The diamond purchase fails, a message box must be closed, the
        // callback still runs (calls becomes 2), and diamonds stay 0.
        Run(IAPHelper.DoPurchaseCheapestDiamondPack(director, () => calls++));
        TestGame.Click(game.GameMenu.GetView<MessageBoxView>(), "CloseClicked");
        Assert.Equal((2, 0), (calls, director.UserSettings.Currency.Diamonds));
        // Restarting with keepSettings true reloads the saved prefs, showing that the coin total
        // was persisted.
        Assert.Equal(35000, TestGame.Start(true).Director.UserSettings.Currency.Coins);
    }

    [Fact]
    public void BuyCharacter()
    {
        Game game = TestGame.Start();
        UserSettings settings = game.Director.UserSettings;
        CharacterDefinition leo = game.Director.characterDatabase.entities[2], sam = game.Director.characterDatabase.entities[4];
        bool? bought = null;

        // With the starting balance the purchase stops at an alert. Button0 declines, so bought is
        // false and Leo is not added.
        game.Director.characterDatabase.BuyCharacter(game, leo, b => bought = b);
        TestGame.Frames(0.2f);
        TestGame.Click(game.GameMenu.GetView<PlatformAlertView>(), "Button0Clicked");
        Assert.Equal(false, bought);
        Assert.Null(settings.Characters.GetEntityFromDefinition(leo));

        settings.Currency.Coins = 30000;
        game.Director.characterDatabase.BuyCharacter(game, leo, b => bought = b);
        TestGame.Frames(0.2f);
        // 30000 - 25000 = 5000 remain, so Leo costs 25000. Ownership is saved under the id "Leo".
        Assert.Equal((true, 5000), (bought, settings.Currency.Coins));
        Assert.NotNull(settings.Characters.GetEntityFromDefinition(leo));
        Assert.Contains("\"id\":\"Leo\"", PlayerPrefs.GetString("UserSettings"));

        bought = null;
        // With 5000 coins left, Sam's purchase ends in a message box after 0.3 s of frames.
        // Closing it reports false, and Sam is not owned.
        game.Director.characterDatabase.BuyCharacter(game, sam, b => bought = b);
        TestGame.Frames(0.3f);
        TestGame.Click(game.GameMenu.GetView<MessageBoxView>(), "CloseClicked");
        Assert.Equal(false, bought);
        Assert.Null(settings.Characters.GetEntityFromDefinition(sam));
    }
}
