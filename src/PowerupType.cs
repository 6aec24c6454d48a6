/// <summary>
/// The kinds of powerup whose level a character shows.
/// </summary>
public enum PowerupType
{
}
