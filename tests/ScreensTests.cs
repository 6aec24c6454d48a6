/*
 * Exercises individual menu views and widgets. Some are pushed onto the overlay view stack of a
 * started game and clicked through their handler messages; others are built bare by With and
 * driven directly. Assertions read label text, active flags, and the ExitCode and Finished values
 * that the views set when they close.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScreensTests
{
    /// <summary>
    /// Builds a bare T and, for each named public field, creates a child object and assigns it by
    /// reflection. Names ending in "Label" get a UILabel, "icon" gets a TravelThemeIcon, and any
    /// other name gets the GameObject itself. A name with no matching public field makes GetField
    /// return null, and the SetValue call then throws.
    /// </summary>
    static T With<T>(params string[] children) where T : Component
    {
        var component = new GameObject().AddComponent<T>();
        foreach (string child in children)
        {
            var go = new GameObject();
            go.transform.parent = component.transform;
            typeof(T).GetField(child).SetValue(component, child.EndsWith("Label") ? go.AddComponent<UILabel>() : child == "icon" ? go.AddComponent<TravelThemeIcon>() : (object)go);
        }
        return component;
    }

    [Fact]
    public void WelcomeViews()
    {
        Game game = TestGame.Start();
        WelcomeBoardsView boards = game.GameMenu.OverlayViews.PushView<WelcomeBoardsView>();
        boards.Show();
        // The boards view labels its New York board and gives the rio board the Rio theme.
        Assert.Equal(("New York", ThemeTypes.Rio), (boards.newYork.nameLabel.text, boards.rio.Theme));
        WelcomeView welcome = game.GameMenu.OverlayViews.PushView<WelcomeView>();
        welcome.Show();
        Assert.False(welcome.Finished);
        TestGame.Click(welcome, "CloseClicked");
        TestGame.Click(boards, "CloseClicked");
        // Each view closed through CloseClicked has ExitCode 1, and both end up hidden.
        Assert.Equal((true, 1, 1), (welcome.Finished, welcome.ExitCode, boards.ExitCode));
        Assert.False(welcome.gameObject.activeSelf || boards.gameObject.activeSelf);
    }

    [Fact]
    public void TokenInfoView()
    {
        Game game = TestGame.Start();
        TokenInfoView view = game.GameMenu.OverlayViews.PushView<TokenInfoView>();
        int calls = 0;
        view.Show(() => calls++);
        TestGame.Click(view, "EquipClicked");
        // Equip closes the view with ExitCode 0 and runs the callback once.
        Assert.Equal((0, 1), (view.ExitCode, calls));
        // The view is reactivated by hand; clicking Close on the already finished view changes
        // neither the exit code nor the count.
        view.gameObject.SetActive(true);
        TestGame.Click(view, "CloseClicked");
        Assert.Equal((0, 1), (view.ExitCode, calls));

        // Pushing again returns the same object, whose Finished is reset. Close on this fresh
        // showing sets ExitCode 1 and runs the callback, so calls reaches 2.
        game.GameMenu.OverlayViews.PushView<TokenInfoView>().Show(() => calls++);
        Assert.False(view.Finished);
        TestGame.Click(view, "CloseClicked");
        Assert.Equal((1, 2), (view.ExitCode, calls));
    }

    [Fact]
    public void ThemeLoadingView()
    {
        Game game = TestGame.Start();
        ThemeLoadingView view = game.GameMenu.OverlayViews.PushView<ThemeLoadingView>();
        view.Show(ThemeTypes.Rio, null);
        // A null message gives the normal layout: the pie starts at 0, and the close button and
        // error pivot are hidden.
        Assert.Equal((0f, false, true, false), (view.loadingPie.DeltaAngle, view.closeButton.activeSelf, view.normalPivot.activeSelf, view.errorPivot.activeSelf));
        view.SetProgress(0.25f);
        // 0.25 of a full turn: 0.25 * 360 = 90 degrees.
        Assert.Equal(90f, view.loadingPie.DeltaAngle);

        // A message switches to the error layout with a close button.
        view.Show(ThemeTypes.Rio, "No connection");
        Assert.Equal((true, false, true), (view.closeButton.activeSelf, view.normalPivot.activeSelf, view.errorPivot.activeSelf));
        int cancels = 0;
        view.OnCancelled = () => cancels++;
        TestGame.Click(view, "CloseButtonClicked");
        // The close button only calls OnCancelled; the view is not finished until Close is called,
        // and it hides after one frame.
        Assert.Equal((1, false), (cancels, view.Finished));
        view.Close();
        Host.Frame(0.1f);
        Assert.False(view.gameObject.activeSelf);
    }

    [Fact]
    public void TravelToATheme()
    {
        Game game = TestGame.Start();
        var rio = With<TravelDefaultTheme>("travelButton", "icon", "youAreHere");
        // Set by hand because With fills only the fields of the top-level type, not those of the
        // icon.
        rio.icon.nameLabel = rio.icon.gameObject.AddComponent<UILabel>();
        rio.Initialize(game, ThemeTypes.Rio);
        rio.UpdateUI();
        // Rio is not the current theme, so the travel button shows and "you are here" is hidden.
        Assert.Equal(("Rio", true, false), (rio.icon.nameLabel.text, rio.travelButton.activeSelf, rio.youAreHere.activeSelf));

        rio.gameObject.SendMessage("TravelButtonClicked", new UIEvent());
        Host.Frame(0.1f);
        Assert.True(game.GameMenu.GetView<ThemeLoadingView>().gameObject.activeSelf);
        // The theme is still NewYork while the loading view is up.
        Assert.Equal(ThemeTypes.NewYork, ThemeManager.Instance.CurrentTheme);
        TestGame.Frames(0.3f);
        Assert.Equal(ThemeTypes.Rio, ThemeManager.Instance.CurrentTheme);
        // After 0.3 s the theme has switched, the pie is full at 360 degrees, and the loading view
        // is gone.
        Assert.Equal(360f, game.GameMenu.GetView<ThemeLoadingView>().loadingPie.DeltaAngle);
        Assert.False(game.GameMenu.GetView<ThemeLoadingView>().gameObject.activeSelf);
        rio.UpdateUI();
        // Rio is now current, so the two flags swap.
        Assert.Equal((false, true), (rio.travelButton.activeSelf, rio.youAreHere.activeSelf));
    }

    [Fact]
    public void TournamentEndedTotalRewards()
    {
        var rewards = With<TournamentEndedTotalRewards>("bucksLabel", "coinsLabel", "bucksPivot", "coinsPivot");
        rewards.centerPosition = new GameObject().transform;
        rewards.centerPosition.localPosition = new Vector3(0, 5, 0);
        rewards.coinsPivot.transform.localPosition = new Vector3(3, 0, 0);
        rewards.UpdateUI(12500, 40);
        // 12500 is shown with a thousands separator. Both pivots are active, and the coins pivot
        // keeps its own position (3, 0, 0).
        Assert.Equal(("12,500", "40", true, true), (rewards.coinsLabel.text, rewards.bucksLabel.text, rewards.coinsPivot.activeSelf, rewards.bucksPivot.activeSelf));
        Assert.Equal(new Vector3(3, 0, 0), rewards.coinsPivot.transform.localPosition);

        rewards.UpdateUI(700, 0);
        Assert.False(rewards.bucksPivot.activeSelf);
        // With zero bucks the bucks pivot hides, and the coins pivot moves to centerPosition's
        // local position (0, 5, 0).
        Assert.Equal(("700", new Vector3(0, 5, 0)), (rewards.coinsLabel.text, rewards.coinsPivot.transform.localPosition));
    }
}
