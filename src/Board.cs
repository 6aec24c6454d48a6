/// <summary>
/// A board the user owns, with its upgrade level.
/// </summary>
public class Board : Entity<Board, BoardDefinition>
{
    [JsonSerializable("level")]
    public int Level { get; set; }
}
