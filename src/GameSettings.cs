/// <summary>
/// The user's choices in the game's settings.
/// </summary>
public class GameSettings
{
    [JsonSerializable("sounds")]
    public bool SoundsEnabled { get; set; } = true;
}
