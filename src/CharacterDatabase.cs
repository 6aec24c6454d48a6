using System;
using System.Collections;

public class CharacterDatabase : EntityDatabase<CharacterDefinition>
{
    /// <summary>
    /// Buys the character the way it is sold (see PricedPurchase). Once paid, the user owns it and
    /// the settings are saved and the level-up fired; the callback tells whether it was paid.
    /// </summary>
    public void BuyCharacter(Game game, CharacterDefinition character, Action<bool> callback)
    {
        FiberCtrl.Pool.Run(DoBuyCharacter(game.Director, character, callback));
    }

    private IEnumerator DoBuyCharacter(GameDirector director, CharacterDefinition character, Action<bool> callback)
    {
        bool paid = false;
        yield return PricedPurchase.Pay(director, character.PartialIAPIdentifier, character.BucksPrice, character.CoinPrice, result => paid = result);
        if (paid)
        {
            director.UserSettings.Characters.Create(character);
            director.UserSettings.Save();
            director.GameEventManager.FireEvent(GameEventType.LevelUpCharacter);
        }
        callback(paid);
    }
}
