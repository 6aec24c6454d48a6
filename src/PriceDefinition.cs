/*
 * A price in coins, named by ID. A prize wheel holds one.
 */
using System;

[Serializable]
public class PriceDefinition
{
    public string ID;
    public int CoinPrice;
}
