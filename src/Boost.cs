/// <summary>
/// The user's stock of one boost, and whether it has been activated.
/// </summary>
public class Boost : Entity<Boost, BoostDefinition>
{
    [JsonSerializable("amount")]
    public int Amount { get; set; }

    [JsonSerializable("activated")]
    public bool IsActivated { get; set; }
}
