/// <summary>
/// BuyCoins and BuyDiamonds add currency, and the other kinds add boosts.
/// </summary>
public enum ShopItemType
{
    BuyCoins,
    BuyDiamonds,
    Skateboard,
    FinalBlast,
    Headstart,
    Shield
}
