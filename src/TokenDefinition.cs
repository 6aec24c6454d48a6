using System;

/// <summary>
/// A token the user collects; each Goal tokens collected pay PrizeCoins.
/// </summary>
[Serializable]
public class TokenDefinition
{
    public string ID;
    public string Name;
    public string Icon;
    public int Goal;
    public int PrizeCoins;
}
