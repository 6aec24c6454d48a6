/// <summary>
/// How many of one token the user holds.
/// </summary>
public class Token
{
    [JsonSerializable("id")]
    public string ID { get; set; }

    [JsonSerializable("amount")]
    public int Amount { get; set; }
}
