// Plain stand-in for the game's cloud server: it keeps the user settings that the game syncs.
public class CloudClient
{
    /// <summary>The settings as the server holds them, null until the first sync.</summary>
    public string StoredSettings { get; private set; }

    public void SyncUserSettings(string settings, bool force)
    {
        StoredSettings = settings;
    }
}
