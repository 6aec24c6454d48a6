using System;
using System.Text.Json.Serialization;
using UnityEngine;

[Serializable]
public class BoardDefinition : EntityDefinition<BoardDefinition>
{
    public string Name;
    /// <summary>
    /// Set for a board sold in the app store; the configuration holds its product info.
    /// </summary>
    public string PartialIAPIdentifier;

    [JsonIgnore]
    public GameObject prefab;
}
