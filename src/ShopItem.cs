using System;

/// <summary>
/// Something the shop sells: coins, bucks, a board or an amount of a boost.
/// </summary>
public class ShopItem
{
    public static event Action<ShopItemType> ShopItemTypePurchased;

    public ShopItemType Type { get; set; }
    public int Amount { get; set; }

    /// <summary>
    /// Grants the item to the user once it is paid for, and saves the settings.
    /// </summary>
    public void PurchaseSucceded(Game game)
    {
        UserSettings settings = game.Director.UserSettings;
        if (Type == ShopItemType.BuyCoins)
        {
            settings.Currency.Coins += Amount;
        }
        else if (Type == ShopItemType.BuyDiamonds)
        {
            settings.Currency.Diamonds += Amount;
        }
        else
        {
            settings.Boosts.AddAmountFromShopItemType(Type, Amount);
        }
        settings.Save();
        if (ShopItemTypePurchased != null)
        {
            ShopItemTypePurchased(Type);
        }
    }
}
