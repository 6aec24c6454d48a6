/*
 * Drives the friend screens through a started game: asking friends for lives, inviting friends for
 * coins, loading profile pictures and the live inbox message. Friends logs a director in and adds
 * friends numbered from 0, so list index and id agree until the list is reshuffled. Cells counts
 * the active cells under a scroll panel, and Child hangs a new component on a child object. Each
 * Show or Click is followed by TestGame.Frames, so requests and loading have finished before the
 * assertions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FriendsTests
{
    /// <summary>
    /// The director logs in before friends are added; a first name is F, a letter cycling a to z,
    /// then the index, for example Fb1 for friend 1.
    /// </summary>
    static GameDirector Friends(Game game, int count)
    {
        GameDirector director = game.Director;
        director.FacebookClient.Login();
        for (int i = 0; i < count; i++)
        {
            director.FacebookClient.Friends.Add(new FacebookUser { Id = i.ToString(), Name = "Friend " + i, FirstName = "F" + (char)('a' + i % 26) + i });
        }
        return director;
    }

    static AskForLivesCell[] Cells(Component scrollPanel)
    {
        // Passing false leaves out inactive cells, so only cells on show are counted.
        return scrollPanel.GetComponentsInChildren<AskForLivesCell>(false);
    }

    static T Child<T>(Component parent) where T : Component
    {
        var go = new GameObject();
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    [Fact]
    public void AskForLives()
    {
        Game game = TestGame.Start();
        AskForLivesView view = game.GameMenu.OverlayViews.PushView<AskForLivesView>();
        view.Show();
        TestGame.Frames(0.3f);
        // Before login there are no friends, so the panel stays empty.
        Assert.Empty(Cells(view.scrollPanel));

        GameDirector director = Friends(game, 55);
        director.CloudClient.Users.Add(new TactileCloudUser { FacebookId = "7", DisplayName = "Bea" });
        director.CloudClient.Users.Add(new TactileCloudUser { FacebookId = "3", DisplayName = "Al" });
        // Friend 9 is asked up front, and the list built below leaves 9 out.
        FiberCtrl.Pool.Run(director.FacebookRequestManager.SendAskForLives(new List<string> { "9" }, error => { }));
        TestGame.Frames(0.3f);
        view.Show();
        TestGame.Frames(0.3f);
        AskForLivesCell[] cells = Cells(view.scrollPanel);
        // 55 friends less friend 9 leaves 54, of which the view shows 50.
        Assert.Equal(50, cells.Length);
        // The two game players, ids 3 and 7 added as cloud users, come first.
        Assert.Equal(new[] { "3", "7" }, cells.Take(2).Select(c => c.FacebookUser.Id));
        Assert.DoesNotContain(cells, c => c.FacebookUser.Id == "9");
        Assert.True(cells.All(c => c.Selected));
        Assert.Equal("50", view.friendCountLabel.text);
        TestGame.Click(view, "SelectClicked");
        // Select clears every cell, so the count drops to 0 and the button offers Select All.
        Assert.Equal(("0", "Select All"), (view.friendCountLabel.text, view.selectButtonLabel.text));
        TestGame.Click(view, "SendClicked");
        // Sending with nothing selected leaves the view open.
        Assert.True(view.gameObject.activeSelf);
        TestGame.Click(view, "SelectClicked");

        // A cancel shows nothing; an id that the service does not know fails with a message.
        director.FacebookRequestManager.UserCancels = true;
        TestGame.Click(view, "SendClicked");
        Assert.False(game.GameMenu.GetView<MessageBoxView>().gameObject.activeSelf);
        director.FacebookRequestManager.UserCancels = false;
        // Index 3 is still id 3 here; removing that friend leaves a selected id the friend service
        // no longer knows, so the send fails.
        FacebookUser first = director.FacebookClient.Friends[3];
        director.FacebookClient.Friends.Remove(first);
        TestGame.Click(view, "SendClicked");
        Assert.Equal("Ask for lives failed", game.GameMenu.GetView<MessageBoxView>().messageLabel.text);
        director.FacebookClient.Friends.Add(first);
        TestGame.Click(view, "SendClicked");
        // A successful send closes the view after a short wait and puts friend 3 on a cooldown of
        // more than 23 hours.
        TestGame.Frames(0.2f);
        Assert.False(view.gameObject.activeSelf);
        Assert.True(director.FacebookRequestManager.TimeToNextAskForLife("3").TotalHours > 23);

        // Five cells of 100 by 100 take three rows.
        view.itemPrefab.GetComponent<AskForLivesCell>().container.size = new Vector2(100, 100);
        // The 50 friends just asked are on cooldown and friend 9 was asked earlier, so 4 of the 55
        // remain; with this new friend that gives the 5 cells below.
        director.FacebookClient.Friends.Add(new FacebookUser { Id = "new", Name = "New", FirstName = "New" });
        game.GameMenu.OverlayViews.PushView<AskForLivesView>().Show();
        TestGame.Frames(0.3f);
        Assert.Equal(5, Cells(view.scrollPanel).Length);
        // Cells sit two to a row at 100 by 100, so 5 cells need a width of 200 and three rows of
        // 100.
        Assert.Equal(new Vector2(200, 300), view.scrollPanel.ContentSize);
    }

    [Fact]
    public void InviteFriends()
    {
        Game game = TestGame.Start();
        GameDirector director = Friends(game, 3);
        InviteFriendsView view = game.GameMenu.OverlayViews.PushView<InviteFriendsView>();
        view.Show();
        TestGame.Frames(0.3f);
        // Each friend is worth 250 coins, so 3 friends show +750.
        Assert.Equal("+250", view.rewardPerFriendLabel.text);
        Assert.Equal("+750", view.friendCountLabel.text);
        Assert.Equal(3, Cells(view.scrollPanel).Length);

        // A failed batch pays nothing and keeps the view open.
        FacebookUser first = director.FacebookClient.Friends[0];
        // With friend 0 gone from the friend list, the batch fails and no coins are paid.
        director.FacebookClient.Friends.Remove(first);
        TestGame.Click(view, "SendClicked");
        Assert.Equal("The invites could not be sent.", game.GameMenu.GetView<MessageBoxView>().messageLabel.text);
        Assert.Equal(0, director.UserSettings.Currency.Coins);
        Assert.True(view.gameObject.activeSelf);
        TestGame.Click(game.GameMenu.GetView<MessageBoxView>(), "CloseClicked");

        // Players are not invited; 60 friends go in a batch of 50 and one of 10.
        director.FacebookClient.Friends.Clear();
        // After the list is cleared and the director logs in again, the ids run 0 to 60; id 60 is
        // a player and is left out, leaving 60 cells.
        Friends(game, 61);
        director.CloudClient.Users.Add(new TactileCloudUser { FacebookId = "60", DisplayName = "Al" });
        var invites = new List<int>();
        // Records the amount of each event fired, one event per invite batch.
        director.GameEventManager.OnEvent += (manager, type, amount, absolute) => invites.Add(amount);
        view.Show();
        TestGame.Frames(0.3f);
        Assert.Equal(60, Cells(view.scrollPanel).Length);
        TestGame.Click(view, "SendClicked");
        TestGame.Frames(0.2f);
        Assert.Equal(new[] { 50, 10 }, invites);
        // 60 invited friends at 250 coins each make 15000, and the new total is saved to
        // PlayerPrefs at once.
        Assert.Equal(15000, director.UserSettings.Currency.Coins);
        Assert.Contains("\"coins\":15000", PlayerPrefs.GetString("UserSettings"));
        Assert.False(view.gameObject.activeSelf);
    }

    [Fact]
    public void ProfilePictureLoader()
    {
        GameDirector director = Friends(TestGame.Start(), 2);
        var loader = new GameObject().AddComponent<ProfilePictureLoader>();
        loader.progressIndicator = Child<Transform>(loader).gameObject;
        loader.profilePicture = Child<TextureQuad>(loader);
        loader.defaultPicture = Child<Transform>(loader).gameObject;
        // Portraits take one second to arrive: the progress indicator is on by 0.7 s, and the
        // picture is shown once 1.2 s have passed.
        director.FacebookClient.PortraitLoadTime = 1;
        loader.Initialize(director.FacebookClient, new TactileCloudUser { FacebookId = "1" });
        loader.LoadPicture();
        TestGame.Frames(0.7f);
        Assert.True(loader.progressIndicator.activeSelf);
        TestGame.Frames(0.5f);
        Assert.Equal(("1", true, false, false), (loader.profilePicture.Texture.name, loader.profilePicture.gameObject.activeSelf, loader.defaultPicture.activeSelf, loader.progressIndicator.activeSelf));

        director.FacebookClient.PortraitLoadTime = 0.3f;
        // Id x yields no portrait; with a 0.3 s load time the indicator stays off in every one of
        // the six 0.1 s frames, and the default picture replaces the profile picture.
        loader.Initialize(director.FacebookClient, new TactileCloudUser { FacebookId = "x" });
        loader.LoadPicture();
        for (int i = 0; i < 6; i++)
        {
            Host.Frame(0.1f);
            Assert.False(loader.progressIndicator.activeSelf);
        }
        Assert.Equal((false, true), (loader.profilePicture.gameObject.activeSelf, loader.defaultPicture.activeSelf));
    }

    [Fact]
    public void LiveInboxMessage()
    {
        TestGame.Start();
        var message = new GameObject().AddComponent<LiveInboxMessage>();
        message.firstName = Child<UILabel>(message);
        message.Initialize(new FacebookRequestData { FromName = "Ann" });
        Assert.Equal("Ann", message.firstName.text);
        var clicks = new List<bool>();
        message.OnClick += (sender, didClose) => clicks.Add(didClose);
        TestGame.Click(message, "Clicked");
        TestGame.Click(message, "CloseClicked");
        // A close click is ignored while a joystick is reported, so only two clicks are recorded:
        // the plain click with false and the first close with true.
        ControllerInputManager.Instance.IsJoystickPresent = true;
        TestGame.Click(message, "CloseClicked");
        ControllerInputManager.Instance.IsJoystickPresent = false;
        Assert.Equal(new[] { false, true }, clicks);
    }
}
