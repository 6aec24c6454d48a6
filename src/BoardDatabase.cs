using System.Collections.Generic;

public class BoardDatabase : EntityDatabase<BoardDefinition>
{
    /// <summary>
    /// For each rarity, the coins that each upgrade from a level costs.
    /// </summary>
    public Dictionary<BoardRarity, List<int>> upgradePrices = new Dictionary<BoardRarity, List<int>>();

    /// <summary>
    /// The price of the upgrade from the level, 0 past the last level.
    /// </summary>
    public int GetUpgradePrice(BoardRarity rarity, int level)
    {
        List<int> prices = upgradePrices[rarity];
        return level < prices.Count ? prices[level] : 0;
    }
}
