/// <summary>
/// What the user holds of a definition. Only the definition's ID is saved; the definition is found
/// again when the settings are loaded.
/// </summary>
public class Entity<TSelf, TDefinition> where TDefinition : EntityDefinition<TDefinition>
{
    [JsonSerializable("id")]
    public string ID { get; set; }

    public TDefinition Definition { get; set; }
}
