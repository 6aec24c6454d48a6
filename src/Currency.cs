/// <summary>
/// The user's coins and diamonds, each saved under its lower-case name.
/// </summary>
public class Currency
{
    [JsonSerializable("coins")]
    public int Coins { get; set; }

    [JsonSerializable("diamonds")]
    public int Diamonds { get; set; }
}
