using System;
using System.Text.Json.Serialization;
using UnityEngine;

[Serializable]
public class BoardDefinition : EntityDefinition<BoardDefinition>
{
    public enum BoardClass
    {
        Board,
        Scooter,
        Hoverboard
    }

    public string Name;
    public BoardClass boardClass;
    public BoardType boardType = new BoardType();
    public BoardRarity rarity;
    /// <summary>
    /// The bonus in percent that the board gives at level 0, and what each level adds.
    /// </summary>
    public float startingValue;
    public float valuePerLevel;
    public int bucksPrice;
    public int coinPrice;
    /// <summary>
    /// Set for a board sold in the app store; the configuration holds its product info.
    /// </summary>
    public string PartialIAPIdentifier;

    [JsonIgnore]
    public GameObject prefab;

    public float GetModifierValue(Game game, int level)
    {
        return startingValue + valuePerLevel * level;
    }
}
