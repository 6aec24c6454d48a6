/*
 * Checks weighted random choice among sound variants, the settings copied onto the returned
 * AudioSource, the SoundsEnabled switch, and the pooling and cooldowns of SoundDefinition. It also
 * checks what ShopItem.PurchaseSucceded grants and how boosts are saved. Random picks are checked
 * by seeding UnityEngine.Random identically before computing the expected draw and before the real
 * Play, so both see the same value. Cleanup is observed after frames advance through Unity's
 * destroyed-object equality with null.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SoundsAndShopTests
{
    [Fact]
    public void SoundPlaysOneOfItsSoundsByWeight()
    {
        Game game = TestGame.Start();
        // Clip lengths of 1 and 2 s decide which sources are gone after 1.2 s of frames.
        AudioClip a = new AudioClip { length = 1 }, b = new AudioClip { length = 2 };
        var sound = new GameObject().AddComponent<Sound>();
        sound.Sounds.Add(new Sound.SoundData { Clip = a, Volume = 0.5f });
        sound.Sounds.Add(new Sound.SoundData { Clip = b, Loop = true, Probability = 3 });
        for (int seed = 0; seed < 20; seed++)
        {
            UnityEngine.Random.InitState(seed);
            // The expectation treats the weights as 1 and 3 out of 4: a draw below 0.25 picks a,
            // and anything else picks b.
            AudioClip expected = UnityEngine.Random.value * 4 < 1 ? a : b;
            UnityEngine.Random.InitState(seed);
            Assert.Same(expected, sound.Play().clip);
        }

        UnityEngine.Random.InitState(1);
        AudioSource oneShot = sound.Play(1.5f);
        // The explicit pitch 1.5 is used, and a's volume and non-looping flag carry over.
        Assert.Equal((a, 0.5f, 1.5f, false, true), (oneShot.clip, oneShot.volume, oneShot.pitch, oneShot.loop, oneShot.isPlaying));
        game.Director.UserSettings.Settings.SoundsEnabled = false;
        UnityEngine.Random.InitState(0);
        AudioSource silent = sound.Play();
        // With sounds disabled, Play still returns a source with b's clip and loop flag, but it is
        // not playing.
        Assert.Equal((b, true, false), (silent.clip, silent.loop, silent.isPlaying));

        TestGame.Frames(1.2f);
        // The 1 s one-shot is destroyed within 1.2 s; the looping silent source is kept.
        Assert.True(oneShot == null);
        Assert.False(silent == null);
    }

    [Fact]
    public void SoundDefinitionPlays()
    {
        Game game = TestGame.Start();
        SoundDatabase sounds = game.Director.Sounds;
        game.Director.UserSettings.Settings.SoundsEnabled = false;
        Assert.Null(sounds.characterMenuRun.Play());
        game.Director.UserSettings.Settings.SoundsEnabled = true;
        // A definition with no clip returns null even with sounds enabled.
        Assert.Null(new SoundDefinition { sound = new Sound.SoundData() }.Play());

        // Pooled, with a cooldown of 0.3 s: the second play at once is refused.
        AudioSource run = sounds.characterMenuRun.Play();
        // Pooled sources are created under the "_SoundManager" object.
        Assert.Equal("_SoundManager", run.transform.parent.name);
        Assert.True(run.isPlaying);
        Assert.Null(sounds.characterMenuRun.Play());
        TestGame.Frames(0.4f);
        // 0.4 s is past the 0.3 s cooldown, so a play is accepted again.
        Assert.NotNull(sounds.characterMenuRun.Play());
        // A cooldown of 5 s holds plays back for all of it.
        var slow = new SoundDefinition { sound = new Sound.SoundData { Clip = new AudioClip { length = 1 } }, cooldownTime = 5, pooled = false };
        AudioSource oneShot = slow.Play();
        Assert.Null(slow.Play());

        // Not pooled, a forced loop stays after its clip's length, as a one-shot does not.
        AudioSource loop = sounds.openGearLoop.Play();
        // Looping definitions register their sources in SoundDatabase.LoopingSounds.
        Assert.Contains(loop, SoundDatabase.LoopingSounds);
        // Play(true) forces looping on the 1 s clip of the unpooled definition.
        AudioSource forced = new SoundDefinition { sound = slow.sound, pooled = false }.Play(true);
        TestGame.Frames(1.2f);
        Assert.True(oneShot == null);
        Assert.False(loop == null);
        Assert.False(forced == null);
        Assert.Contains(forced, SoundDatabase.LoopingSounds);

        // The main sound and two more of the same weight take a third of the draws each.
        AudioClip b = new AudioClip(), c = new AudioClip();
        var three = new SoundDefinition { sound = slow.sound, Additional = { new Sound.SoundData { Clip = b }, new Sound.SoundData { Clip = c } } };
        for (int seed = 0; seed < 20; seed++)
        {
            UnityEngine.Random.InitState(seed);
            // The draw falls in [0, 3): below 1 picks the main clip, below 2 picks b, and anything
            // else picks c.
            float draw = UnityEngine.Random.value * 3;
            UnityEngine.Random.InitState(seed);
            Assert.Same(draw < 1 ? slow.sound.Clip : draw < 2 ? b : c, three.Play().clip);
        }
    }

    [Fact]
    public void ShopItemPurchaseGrantsTheItem()
    {
        Game game = TestGame.Start();
        UserSettings settings = game.Director.UserSettings;
        var purchased = new List<ShopItemType>();
        // The static event records the type of each purchase; it is unsubscribed at the end so
        // that the list stops growing.
        ShopItem.ShopItemTypePurchased += purchased.Add;
        new ShopItem { Type = ShopItemType.BuyCoins, Amount = 500 }.PurchaseSucceded(game);
        new ShopItem { Type = ShopItemType.BuyDiamonds, Amount = 20 }.PurchaseSucceded(game);
        new ShopItem { Type = ShopItemType.Shield, Amount = 3 }.PurchaseSucceded(game);
        // In a fresh game each grant adds its Amount: 500 coins, 20 diamonds and 3 shields.
        Assert.Equal((500, 20, 3), (settings.Currency.Coins, settings.Currency.Diamonds, settings.Boosts.GetAmountFromShopItem(ShopItemType.Shield)));
        // A bought boost is also marked as activated.
        Assert.True(settings.Boosts.Entities.Find(b => b.Definition.shopItemType == ShopItemType.Shield).IsActivated);

        // A board bought: the menu stands the characters on it and updates the sticker, only while enabled.
        MainMenuCharacter matt = TestGame.Carousel(settings.Characters.Current.Definition);
        GameObject sticker = game.GameMenu.GetView<MainMenuView>().boards.saleSticker;
        // The current board is set to entities[1] before a Skateboard purchase, so the menu
        // refreshes for it.
        settings.Boards.Current = settings.Boards.Create(game.Director.boardDatabase.entities[1]);
        new ShopItem { Type = ShopItemType.Skateboard }.PurchaseSucceded(game);
        Host.Frame(0.1f);
        Assert.False(sticker.activeSelf);
        // Index 0 of GetComponentsInChildren is boardPivot itself, so index 1 is the first board
        // object beneath it.
        Assert.Equal("Flame(Clone)", matt.boardPivot.GetComponentsInChildren<Transform>(true)[1].name);
        // In the Playing state a second board purchase leaves the carousel unchanged: it still
        // shows Flame.
        game.SetState(Game.State.Playing);
        settings.Boards.Current = settings.Boards.Create(game.Director.boardDatabase.entities[2]);
        new ShopItem { Type = ShopItemType.Skateboard }.PurchaseSucceded(game);
        Host.Frame(0.1f);
        Assert.Equal("Flame(Clone)", matt.boardPivot.GetComponentsInChildren<Transform>(true)[1].name);
        ShopItem.ShopItemTypePurchased -= purchased.Add;
        // The event fired for all five purchases, including the one made while playing.
        Assert.Equal(new[] { ShopItemType.BuyCoins, ShopItemType.BuyDiamonds, ShopItemType.Shield, ShopItemType.Skateboard, ShopItemType.Skateboard }, purchased);
    }

    [Fact]
    public void BoostsAndTheirDefinitions()
    {
        Game game = TestGame.Start();
        BoostManager boosts = game.Director.UserSettings.Boosts;
        Assert.Equal(0, boosts.GetAmountFromShopItem(ShopItemType.Skateboard));
        // BuyCoins maps to no boost definition, while Headstart maps to the "Headstart" one.
        Assert.Null(game.Director.boostDatabase.GetDefinitionFromShopItemType(ShopItemType.BuyCoins));
        Assert.Equal("Headstart", game.Director.boostDatabase.GetDefinitionFromShopItemType(ShopItemType.Headstart).ID);

        boosts.AddAmountFromShopItemType(ShopItemType.FinalBlast, 2);
        boosts.AddAmountFromShopItemType(ShopItemType.Headstart, 1);
        // After FinalBlast and Headstart, Shield is the only boost left unactivated, so the random
        // pick is fixed.
        Assert.Equal(ShopItemType.Shield, boosts.FindUnActivatedRandomBoost().Definition.shopItemType);
        boosts.AddAmountFromShopItemType(ShopItemType.Shield, 1);
        // Once every boost is activated, there is nothing left to pick, and the result is null.
        Assert.Null(boosts.FindUnActivatedRandomBoost());

        game.SaveUserSettings();
        // A restart that keeps prefs reloads the amounts and the activation saved by
        // SaveUserSettings.
        boosts = TestGame.Start(true).Director.UserSettings.Boosts;
        Assert.Equal((2, 1, 1), (boosts.GetAmountFromShopItem(ShopItemType.FinalBlast), boosts.GetAmountFromShopItem(ShopItemType.Headstart), boosts.GetAmountFromShopItem(ShopItemType.Shield)));
        Assert.True(boosts.Entities.TrueForAll(b => b.IsActivated));
    }
}
