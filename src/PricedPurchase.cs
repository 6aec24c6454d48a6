using System;
using System.Collections;

/// <summary>
/// Pays for something sold in the game the way it is sold: in the app store when the configuration
/// has product info for it, else for bucks, else for coins.
/// </summary>
public static class PricedPurchase
{
    public static IEnumerator Pay(GameDirector director, string partialIAPIdentifier, int bucksPrice, int coinPrice, Action<bool> paid)
    {
        // Stays false when the purchase ends without its callback, as DoHardCurrencyPurchase does
        // when the user closes the out-of-bucks view or logs in.
        bool purchased = false;
        InAppProductTactileInfo info = director.ConfigurationManager.Config.FindInAppProductInfoFromPartialId(partialIAPIdentifier);
        if (info != null)
        {
            InAppProduct product = director.InAppPurchaseManager.GetProductForIdentifier(info.FullIdentifier);
            yield return IAPHelper.DoInAppPurchase(director, product, status => purchased = status == InAppPurchaseStatus.Purchased);
        }
        else if (bucksPrice > 0)
        {
            yield return IAPHelper.DoHardCurrencyPurchase(director, bucksPrice, error => purchased = error == null);
        }
        else
        {
            yield return IAPHelper.DoSoftCurrencyPurchase(director, coinPrice, error => purchased = error == null);
        }
        paid(purchased);
    }
}
