// Plain stand-in for the game's cloud server: it keeps the user settings that the game syncs, and knows the players that the host or a test gives it.
using System.Collections.Generic;

public class CloudClient
{
    /// <summary>The players of the game on the server.</summary>
    public List<TactileCloudUser> Users = new List<TactileCloudUser>();

    /// <summary>The settings as the server holds them, null until the first sync.</summary>
    public string StoredSettings { get; private set; }

    public void SyncUserSettings(string settings, bool force)
    {
        StoredSettings = settings;
    }

    public TactileCloudUser GetUserForFacebookId(string facebookId)
    {
        return Users.Find(user => user.FacebookId == facebookId);
    }
}

/// <summary>A player of the game on the cloud server.</summary>
public class TactileCloudUser
{
    public string DisplayName;
    public string FacebookId;
}
