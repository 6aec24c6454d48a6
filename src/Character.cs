/// <summary>
/// A character the user owns, with the outfit it wears.
/// </summary>
public class Character : Entity<Character, CharacterDefinition>
{
    [JsonSerializable("outfit")]
    public string CurrentOutfit { get; set; }

    /// <summary>
    /// The character's skin wears the current outfit.
    /// </summary>
    public void ApplyOutfit()
    {
        Definition.SkinModel.outfit = CurrentOutfit;
    }
}
