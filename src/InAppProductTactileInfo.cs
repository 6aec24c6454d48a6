using System;

/// <summary>
/// The game's own information on an app-store product: its identifier, the price to show when the
/// store gives none, and a sale if one runs.
/// </summary>
[Serializable]
public class InAppProductTactileInfo
{
    [Serializable]
    public class Sale
    {
        public int PercentageOff;
    }

    public string FullIdentifier;
    public string FormattedPrice;
    public Sale OnSale;
}
