/// <summary>
/// Board rarities; BoardDatabase keeps a list of upgrade prices for each one.
/// </summary>
public enum BoardRarity
{
    Common,
    Rare
}
