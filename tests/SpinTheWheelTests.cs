/*
 * Spins the prize wheel of the config's first wheel with a chosen winning slot, and checks what
 * each kind of slot grants and how the view cleans up. Spin searches for a seed at which
 * Random.Range picks the wanted slot, then reseeds with it so that the next draw repeats that
 * value. Tests advance about nine seconds of frames for the spin to stop, then click Close, which
 * runs the finished callback.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SpinTheWheelTests
{
    /// <summary>
    /// Shows the view with the current character and the data's wheel, seeded so that the slot wins.
    /// </summary>
    static SpinTheWheelView Spin(Game game, int slot, System.Action<SpinTheWheelView> finished)
    {
        SpinWheelDefinition wheel = game.Director.ConfigurationManager.Config.SpinWheels[0];
        SpinTheWheelView view = game.GameMenu.OverlayViews.PushView<SpinTheWheelView>();
        view.Show(game.Director.UserSettings.Characters.Current, wheel, finished);
        // ++seed runs before the first InitState, so seeds 1, 2, 3, and so on are tried until
        // Range(0, slot count) returns the wanted slot.
        int seed = 0;
        do
        {
            UnityEngine.Random.InitState(++seed);
        }
        while (UnityEngine.Random.Range(0, wheel.slots.Count) != slot);
        // The search consumed the draw, so reseeding makes the next draw repeat the matching
        // value.
        UnityEngine.Random.InitState(seed);
        return view;
    }

    [Fact]
    public void ACoinSlotWins()
    {
        Game game = TestGame.Start();
        GamePlayerSkin skin = game.Director.UserSettings.Characters.Current.Definition.SkinModel;
        Transform oldParent = skin.transform.parent;
        var finished = new List<SpinTheWheelView>();
        SpinTheWheelView view = Spin(game, 0, finished.Add);
        // Showing the view moves the current character's skin under the view's character pivot.
        Assert.Same(view.characterPivot, skin.transform.parent);

        TestGame.Frames(0.5f);
        // At 0.5 s currency notifications are off and the wheel is spinning.
        Assert.True(game.DisableCurrecyNotification);
        Assert.Equal(SpinTheWheelWheel.WheelState.Spinning, view.wheel.CurrentState);
        TestGame.Frames(8);
        Assert.Equal(SpinTheWheelWheel.WheelState.Stopped, view.wheel.CurrentState);
        // Slot 0 stops at 22.5 degrees, compared to 2 decimal places.
        Assert.Equal(22.5f, view.wheel.rotationPivot.localEulerAngles.z, 2);
        // Exactly one prize menu sits under the prize pivot, and it is the winner's.
        Assert.Same(view.wheel.WinnerItem.prize, Assert.Single(view.prizePivot.GetComponentsInChildren<DailyEventPrizeMenu>(true)));
        Assert.True(view.wheelZoomAnimator.IsPlaying("WheelZoomOut"));
        // Slot 0 grants 500 coins, which are already saved before the view closes.
        Assert.Equal(500, game.Director.UserSettings.Currency.Coins);
        Assert.Contains("\"coins\":500", PlayerPrefs.GetString("UserSettings"));
        Assert.True(view.tabToClose.activeSelf);
        // The finished callback runs only on Close.
        Assert.Empty(finished);

        TestGame.Click(view, "CloseClicked");
        Assert.Equal(new[] { view }, finished);
        Assert.False(game.DisableCurrecyNotification);
        Assert.False(view.gameObject.activeSelf);
        // Close restores the skin's parent, resets its layer to 0 and plays Idle.
        Assert.Same(oldParent, skin.transform.parent);
        Assert.Equal(0, skin.gameObject.layer);
        Assert.Equal("Idle", skin.animationPlayer.CurrentAnimation.Name);
    }

    [Fact]
    public void BucksBoostAndTokenSlots()
    {
        Game game = TestGame.Start();
        UserSettings settings = game.Director.UserSettings;
        var finished = new List<SpinTheWheelView>();
        // Slots 1 and 2 are spun in turn, each closed before the next spin.
        foreach (int slot in new[] { 1, 2 })
        {
            Spin(game, slot, finished.Add);
            TestGame.Frames(9);
            TestGame.Click(game.GameMenu.GetView<SpinTheWheelView>(), "CloseClicked");
        }
        // Slot 1 gave 5 bucks and slot 2 gave 2 Shield boosts.
        Assert.Equal((5, 2), (settings.Currency.Diamonds, settings.Boosts.GetAmountFromShopItem(ShopItemType.Shield)));

        // Two stars on top of four: on close, five are traded for the token's prize.
        settings.Tokens.IncrementToken("Star", 4);
        SpinTheWheelView view = Spin(game, 3, finished.Add);
        TestGame.Frames(9);
        Assert.Equal("2 Star", view.wheel.WinnerItem.descriptionLabel.text);
        Assert.Same(view.wheel.WinnerItem.prize, Assert.Single(view.prizePivot.GetComponentsInChildren<DailyEventPrizeMenu>(true)));
        // 4 + 2 = 6 stars are held while the view is open.
        Assert.Equal(6, settings.Tokens.Entities[0].Amount);
        TestGame.Click(view, "CloseClicked");
        // 6 - 5 = 1 star left, and the token prize adds 1000 coins.
        Assert.Equal((1, 1000), (settings.Tokens.Entities[0].Amount, settings.Currency.Coins));
    }

    [Fact]
    public void BoardSlots()
    {
        Game game = TestGame.Start();
        UserSettings settings = game.Director.UserSettings;
        var events = new List<GameEventType>();
        // Records the type of every game event raised.
        game.Director.GameEventManager.OnEvent += (manager, gameEvent, amount, absolute) => events.Add(gameEvent);
        var finished = new List<SpinTheWheelView>();

        SpinTheWheelView view = Spin(game, 4, finished.Add);
        // Printed captures the console, where the board win is logged as an analytics line.
        string log = TestGame.Printed(() => TestGame.Frames(9));
        Assert.Contains("Analytics: BoardWon Rocket Street Board", log);
        Assert.Equal("Rocket", settings.Boards.Current.Definition.Name);
        // The board is already current, but BuyBoard is raised only on close.
        Assert.DoesNotContain(GameEventType.BuyBoard, events);
        TestGame.Click(view, "CloseClicked");
        Assert.Contains(GameEventType.BuyBoard, events);

        // An owned board goes up by the item's prize, at most to 24, and the view closes at once,
        // once the level is saved.
        Board classic = settings.Boards.GetEntityFromDefinition(game.Director.boardDatabase.entities[0]);
        classic.Level = 23;
        var closed = new List<(bool, string)>();
        view = Spin(game, 5, v => { finished.Add(v); closed.Add((v.BoardsWereChanged, PlayerPrefs.GetString("UserSettings"))); });
        int prize = view.wheel.WinnerItem.LevelUpPrize;
        // The item's prize is 1 to 3 levels; any of these takes level 23 to 24 or past it, which
        // checks the cap.
        Assert.InRange(prize, 1, 3);
        Assert.Equal("+" + prize, view.wheel.WinnerItem.levelLabel.text);
        // No click follows: a finished count of 2 shows that the view closed itself.
        TestGame.Printed(() => TestGame.Frames(9));
        Assert.Equal(24, classic.Level);
        Assert.Equal(2, finished.Count);
        // When the callback runs, BoardsWereChanged is true and the saved settings already hold
        // level 24.
        Assert.True(closed[0].Item1);
        Assert.Contains("\"level\":24", closed[0].Item2);
        BoardLevelUpView levelUp = game.GameMenu.GetView<BoardLevelUpView>();
        Assert.True(levelUp.gameObject.activeSelf);
        // The level-up view is then shown for Classic at level 24 with a cost of 5,000.
        Assert.Equal(("Classic", "24", "5,000"), (levelUp.boardLabel.text, levelUp.levelLabel.text, levelUp.costLabel.text));
    }
}
