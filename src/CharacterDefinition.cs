using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Serialization;

[Serializable]
public class CharacterDefinition : EntityDefinition<CharacterDefinition>
{
    public string Name;
    public CharacterAbility Ability;
    public List<Outfit> Outfits;
    public int CoinPrice;
    public int BucksPrice;
    /// <summary>
    /// Set for a character sold in the app store; the configuration holds its product info.
    /// </summary>
    public string PartialIAPIdentifier;
    /// <summary>
    /// A character on offer for a limited time is available until this date (yyyy-MM-dd); empty
    /// for the others.
    /// </summary>
    public string AvailableUntil;

    [JsonIgnore]
    public GamePlayerSkin SkinModel;

    public bool HasExpired(Config config)
    {
        return !string.IsNullOrEmpty(AvailableUntil)
            && DateTime.ParseExact(AvailableUntil, "yyyy-MM-dd", CultureInfo.InvariantCulture) < DateTime.UtcNow;
    }
}
