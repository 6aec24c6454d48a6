using System;

public class ShopItem
{
    public static event Action<ShopItemType> ShopItemTypePurchased;
}
