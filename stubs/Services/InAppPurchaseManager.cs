// Plain stand-in for the app store (billing): it sells the products that the game's data lists and answers every purchase unpaid.
using System;
using System.Collections;
using System.Collections.Generic;

public enum InAppPurchaseStatus
{
    Purchased,
    Cancelled,
    Failed
}

/// <summary>A store product; a pack of coins or bucks has its shop item type and amount.</summary>
[Serializable]
public class InAppProduct
{
    public string Identifier;
    public ShopItemType? Type;
    public int Amount;
    public string FormattedPrice;
}

public class InAppPurchaseManager
{
    private readonly Game game;
    private readonly List<InAppProduct> products;
    private bool approveNext;

    public InAppPurchaseManager(Game game, List<InAppProduct> products)
    {
        this.game = game;
        this.products = products;
    }

    /// <summary>For tests only: the next purchase is paid.</summary>
    public void ApproveNextPurchase()
    {
        approveNext = true;
    }

    /// <summary>Unpaid, unless a test approved it; a paid pack is granted to the user.</summary>
    public IEnumerator Purchase(InAppProduct product, Action<object, InAppPurchaseStatus> callback)
    {
        yield return null;
        bool paid = approveNext && product != null;
        approveNext = false;
        if (!paid)
        {
            callback("Payment declined", InAppPurchaseStatus.Failed);
            yield break;
        }
        if (product.Type != null)
        {
            new ShopItem { Type = product.Type.Value, Amount = product.Amount }.PurchaseSucceded(game);
        }
        callback(null, InAppPurchaseStatus.Purchased);
    }

    /// <summary>Nothing was bought before, so nothing is restored.</summary>
    public IEnumerator RestoreTransactions(Action<object> callback)
    {
        yield return null;
        callback(null);
    }

    public InAppProduct GetInAppProductForNeededCoins(int coins)
    {
        return GetPack(ShopItemType.BuyCoins, coins);
    }

    public InAppProduct GetInAppProductForNeededDiamonds(int diamonds)
    {
        return GetPack(ShopItemType.BuyDiamonds, diamonds);
    }

    /// <summary>The smallest pack that covers the need, else the largest.</summary>
    private InAppProduct GetPack(ShopItemType type, int needed)
    {
        List<InAppProduct> packs = products.FindAll(p => p.Type == type);
        packs.Sort((a, b) => a.Amount.CompareTo(b.Amount));
        return packs.Find(p => p.Amount >= needed) ?? packs[packs.Count - 1];
    }

    public InAppProduct GetProductForIdentifier(string identifier)
    {
        return products.Find(p => p.Identifier == identifier);
    }
}
