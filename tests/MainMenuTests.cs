/*
 * Covers the main menu state in a started game: what the first screen shows, how the character
 * carousel moves and wraps, the round trip through play and game over, and settings that carry
 * over a restart. Focus, Prev and Next are the three carousel spots checked. The database holds
 * Matt, Mia, Leo, Zoe, Sam and Ray. TestGame.Carousel gives the carousel object for a character,
 * or null when that character is left out. TestGame.Start(true) is used after saving, to show that
 * the saved state carries into the new game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    /// <summary>
    /// Focus is the centre spot; Prev and Next sit 2 to either side of it and 1 further back along
    /// z.
    /// </summary>
    static readonly Vector3 Focus = Vector3.zero, Prev = new Vector3(-2, 0, 1), Next = new Vector3(2, 0, 1);

    [Fact]
    public void StartShowsTheMenuAndTheCarousel()
    {
        Game game = TestGame.Start();
        Assert.True(game.GameMenu.GetView<MainMenuView>().gameObject.activeSelf);
        Assert.False(game.GameMenu.GetView<StartTutorialView>().gameObject.activeSelf);

        // Matt, Mia, Leo, Zoe, Sam and the expired Ray: Matt in focus between Sam and Mia.
        List<CharacterDefinition> characters = game.Director.characterDatabase.entities;
        MainMenuCharacter[] carousel = characters.Select(TestGame.Carousel).ToArray();
        // Ray is expired and not owned, so Ray has no carousel object.
        Assert.Null(carousel[5]);
        Assert.True(carousel[0].IsInFocus);
        // Only Matt and his two neighbours, Mia and Sam, are active; Leo and Zoe stay hidden.
        Assert.Equal(new[] { true, true, false, false, true }, carousel[..5].Select(c => c.gameObject.activeSelf));
        Assert.Equal((Focus, Next, Prev), (carousel[0].transform.position, carousel[1].transform.position, carousel[4].transform.position));

        Camera camera = game.StartEnvironment.camera, idle = game.StartEnvironment.IdleCamera;
        Assert.True(camera.enabled);
        // The menu camera starts at the idle camera's position, with the same field of view.
        Assert.Equal((idle.transform.position, idle.fieldOfView), (camera.transform.position, camera.fieldOfView));
        Assert.Null(game.Director.UserSettings.Pets.CurrentPet);

        // An owned character is shown even when expired; the pet stands at its place; the tutorial
        // shows instead of the menu.
        UserSettings settings = game.Director.UserSettings;
        settings.Characters.Create(characters[5]);
        settings.Pets.Current = settings.Pets.Create(game.Director.petDatabase.entities[0]);
        settings.TutorialActive = true;
        settings.Save();
        // The owned Ray, the pet and the tutorial flag were saved, so they carry into this new
        // game.
        game = TestGame.Start(true);
        Assert.NotNull(TestGame.Carousel(game.Director.characterDatabase.entities[5]));
        // The current pet is placed at the start environment's pet location.
        Assert.Equal(game.StartEnvironment.petLocation.position, game.Director.UserSettings.Pets.CurrentPet.transform.position);
        Assert.True(game.GameMenu.GetView<StartTutorialView>().gameObject.activeSelf);
        Assert.False(game.GameMenu.GetView<MainMenuView>().gameObject.activeSelf);
    }

    [Fact]
    public void CarouselMovesWrapAndSlide()
    {
        Game game = TestGame.Start();
        var menu = game.GetGameState<GameStateMainMenu>(Game.State.MainMenu);
        List<CharacterDefinition> characters = game.Director.characterDatabase.entities;
        // Only the first five characters have carousel objects; Ray is left out.
        MainMenuCharacter[] carousel = characters.Take(5).Select(TestGame.Carousel).ToArray();
        Character matt = game.Director.UserSettings.Characters.Current;

        // Back from the first wraps to the last; a second move while sliding is ignored.
        menu.Move(false);
        menu.Move(true);
        Assert.Equal("Sam", menu.SelectedCharacter.Name);
        // Sam is only selected; he is not owned, so Matt stays the current character.
        Assert.Same(matt, game.Director.UserSettings.Characters.Current);
        Host.Frame(0.1f);
        Host.Frame(0.3f);
        // 0.4 s into the slide Matt is at x 0.8, on his way from Focus to Next at x 2.
        Assert.Equal(0.8f, carousel[0].transform.position.x, 3);
        // Zoe, the new Prev, is already active mid-slide.
        Assert.True(carousel[3].gameObject.activeSelf);
        TestGame.Frames(0.6f);
        Assert.Equal((Focus, Next, Prev), (carousel[4].transform.position, carousel[0].transform.position, carousel[3].transform.position));
        Assert.False(carousel[1].gameObject.activeSelf);
        // Mia, pushed out beyond Next, is hidden and parked at (5, 0, 1).
        Assert.Equal(new Vector3(5, 0, 1), carousel[1].transform.position);
        Assert.True(carousel[4].IsInFocus);

        // Forward from the last wraps to the first, then on to an owned character, which becomes current.
        Character zoe = game.Director.UserSettings.Characters.Create(characters[3]);
        // Zoe is created as an owned character before the move.
        menu.Move(true);
        TestGame.Frames(1f);
        Assert.Equal("Matt", menu.SelectedCharacter.Name);
        // FocusCharacter jumps straight to Zoe with no slide, so she is at Focus at once.
        menu.FocusCharacter(zoe);
        Assert.Equal("Zoe", menu.SelectedCharacter.Name);
        Assert.Equal(Focus, carousel[3].transform.position);
        // Back to Leo, who is unowned, then after the slide forward again to Zoe.
        menu.Move(false);
        TestGame.Frames(1f);
        menu.Move(true);
        // Moving onto Zoe, who is owned, makes her current as soon as the move starts, before any
        // frame passes.
        Assert.Same(zoe, game.Director.UserSettings.Characters.Current);

        // An expired character left out before the current one: the carousel's own index is used.
        characters[1].AvailableUntil = "2020-01-31";
        // Mia's date lies in the past, so the carousel holds Matt, Leo, Zoe and Sam; Sam is index
        // 4 in the database but index 3 in the carousel.
        game.Director.UserSettings.Characters.Current = game.Director.UserSettings.Characters.Create(characters[4]);
        menu = new GameStateMainMenu();
        // A new state is set up through the non-public Setup by reflection, so it builds its
        // carousel under the changed date.
        typeof(GameState).GetMethod("Setup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(menu, new object[] { game });
        Assert.Equal("Sam", menu.SelectedCharacter.Name);
        Assert.True(TestGame.Carousel(characters[4]).IsInFocus);
        Assert.Equal(Focus, TestGame.Carousel(characters[4]).transform.position);
        // Back from Sam lands on Zoe, the previous entry in the shortened carousel.
        menu.Move(false);
        Assert.Equal("Zoe", menu.SelectedCharacter.Name);
    }

    [Fact]
    public void GameOverAndBackToTheMenu()
    {
        Game game = TestGame.Start();
        // Nothing is stored to the cloud until the game returns to the menu.
        Assert.Null(game.Director.CloudClient.StoredSettings);
        game.SetState(Game.State.Playing);
        game.SetState(Game.State.GameOver);
        Assert.True(game.GameMenu.GetView<GameOverView>().gameObject.activeSelf);
        Assert.False(game.GameMenu.GetView<MainMenuView>().gameObject.activeSelf);
        Assert.True(game.gameCamera.camera.enabled);

        game.Player.transform.position = new Vector3(50, 0, 0);
        Host.Frame(0.1f);
        // One frame later the level spawner's ModulesX follows the player's x of 50.
        Assert.Equal(50, game.LevelSpawner.ModulesX);

        game.FallingDownEnvironment.FollowCamera.enabled = true;
        // The follow camera is enabled and the game camera turned, so the return to the menu below
        // shows both being reset.
        game.gameCamera.transform.rotation = Quaternion.Euler(0, 30, 0);
        game.SetState(Game.State.MainMenu);
        Assert.Equal(Quaternion.identity, game.gameCamera.transform.rotation);
        Assert.False(game.FallingDownEnvironment.FollowCamera.enabled);
        Assert.False(game.gameCamera.camera.enabled);
        Assert.Equal(Vector3.zero, game.Player.transform.position);
        Assert.True(game.GameMenu.GetView<MainMenuView>().gameObject.activeSelf);
        Assert.NotNull(game.Director.CloudClient.StoredSettings);

        // The boards follow a bought board; the sale sticker goes once the board on sale is owned.
        GameObject sticker = game.GameMenu.GetView<MainMenuView>().boards.saleSticker;
        // The sale sticker shows while board 1, the board on sale, is not owned.
        Assert.True(sticker.activeSelf);
        UserSettings settings = game.Director.UserSettings;
        settings.Boards.Current = settings.Boards.Create(game.Director.boardDatabase.entities[1]);
        // The BuyBoard event makes the menu refresh; a frame later the sticker is gone and the
        // carousel holds the Flame model.
        game.Director.GameEventManager.FireEvent(GameEventType.BuyBoard);
        Host.Frame(0.1f);
        Assert.False(sticker.activeSelf);
        Assert.Equal("Flame(Clone)", TestGame.Carousel(settings.Characters.Current.Definition).boardPivot.GetComponentsInChildren<Transform>(true)[1].name);
        // Reads the private event's delegate by reflection; exactly one handler belongs to a
        // GameStateMainMenu, so entering the menu a second time did not subscribe it twice.
        var handlers = (Delegate)typeof(GameEventManager).GetField("OnEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(game.Director.GameEventManager);
        Assert.Single(handlers.GetInvocationList(), h => h.Target is GameStateMainMenu);
    }

    [Fact]
    public void UserSettingsSurviveANewStart()
    {
        Game game = TestGame.Start();
        UserSettings settings = game.Director.UserSettings;
        settings.Currency.Coins = 1234;
        settings.Currency.Diamonds = 56;
        settings.Characters.Current = settings.Characters.Create(game.Director.characterDatabase.entities[3]);
        // Creating a board does not make it current; its level of 3 is saved with it.
        settings.Boards.Create(game.Director.boardDatabase.entities[2]).Level = 3;
        // SaveUserSettings writes what Start(true) below reads back.
        game.SaveUserSettings();

        game = TestGame.Start(true);
        settings = game.Director.UserSettings;
        Assert.Equal((1234, 56), (settings.Currency.Coins, settings.Currency.Diamonds));
        Assert.Equal(new[] { "Matt", "Zoe" }, settings.Characters.Entities.Select(c => c.Definition.Name));
        Assert.Same(game.Director.characterDatabase.entities[3], settings.Characters.Current.Definition);
        // Both boards come back with their levels, and Classic, owned from the start at level 0,
        // stays current.
        Assert.Equal(new[] { ("Classic", 0), ("Scooter", 3) }, settings.Boards.Entities.Select(b => (b.Definition.Name, b.Level)));
        Assert.Equal("Classic", settings.Boards.Current.Definition.Name);
        // The menu selects the saved current character, Zoe.
        Assert.Equal("Zoe", game.GetGameState<GameStateMainMenu>(Game.State.MainMenu).SelectedCharacter.Name);
    }

    [Fact]
    public void CharacterTypesAndPricesById()
    {
        CharacterType type;
        Assert.True(CharacterTypeHelper.TryGetFromID("Mia", out type));
        Assert.Equal(CharacterType.Mia, type);
        // Leo has no CharacterType; the failed lookup leaves Matt in the out value.
        Assert.False(CharacterTypeHelper.TryGetFromID("Leo", out type));
        Assert.Equal(CharacterType.Matt, type);

        var prices = new List<PriceDefinition> { new PriceDefinition { ID = "spin" }, new PriceDefinition { ID = "revive" } };
        Assert.Same(prices[1], prices.GetPrice("revive"));
        // GetPrice matches IDs exactly, so a different case gives null.
        Assert.Null(prices.GetPrice("Revive"));
    }
}
