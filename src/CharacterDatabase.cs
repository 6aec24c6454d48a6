using System;
using System.Collections;

public class CharacterDatabase : EntityDatabase<CharacterDefinition>
{
    /// <summary>
    /// Buys the character the way it is sold: in the app store, for bucks or for coins. Once paid,
    /// the user owns it and the settings are saved; the callback tells whether it was paid.
    /// </summary>
    public void BuyCharacter(Game game, CharacterDefinition character, Action<bool> callback)
    {
        FiberCtrl.Pool.Run(DoBuyCharacter(game.Director, character, callback));
    }

    private IEnumerator DoBuyCharacter(GameDirector director, CharacterDefinition character, Action<bool> callback)
    {
        bool paid = false;
        InAppProductTactileInfo info = director.ConfigurationManager.Config.FindInAppProductInfoFromPartialId(character.PartialIAPIdentifier);
        if (info != null)
        {
            InAppProduct product = director.InAppPurchaseManager.GetProductForIdentifier(info.FullIdentifier);
            yield return IAPHelper.DoInAppPurchase(director, product, status => paid = status == InAppPurchaseStatus.Purchased);
        }
        else if (character.BucksPrice > 0)
        {
            yield return IAPHelper.DoHardCurrencyPurchase(director, character.BucksPrice, error => paid = error == null);
        }
        else
        {
            yield return IAPHelper.DoSoftCurrencyPurchase(director, character.CoinPrice, error => paid = error == null);
        }
        if (paid)
        {
            director.UserSettings.Characters.Create(character);
            director.UserSettings.Save();
        }
        callback(paid);
    }
}
