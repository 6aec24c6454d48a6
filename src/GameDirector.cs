using UnityEngine;

/// <summary>
/// Holds the game's data, the user's settings and the services.
/// </summary>
public class GameDirector : MonoBehaviour
{
    /// <summary>
    /// The same settings as UserSettings, for code that has no director at hand.
    /// </summary>
    public static UserSettings StaticUserSettings;

    public Game Game { get; set; }
    public CharacterDatabase characterDatabase;
    public BoardDatabase boardDatabase;
    public PetDatabase petDatabase;
    public BoostDatabase boostDatabase;
    public GameObject mainMenuCharacterPrefab;

    public ConfigurationManager ConfigurationManager = new ConfigurationManager();
    public GameEventManager GameEventManager = new GameEventManager();
    public CloudClient CloudClient = new CloudClient();
    public FacebookClient FacebookClient = new FacebookClient();
    public FacebookRequestManager FacebookRequestManager;
    public Analytics Analytics = new Analytics();

    public UserSettings UserSettings { get; set; }
    public SoundDatabase Sounds { get; set; }
    public InAppPurchaseManager InAppPurchaseManager { get; set; }

    /// <summary>
    /// Set once the start has built everything and entered the first state.
    /// </summary>
    public bool IsFullyInitialized { get; set; }

    /// <summary>
    /// Sends the user's settings to the cloud server.
    /// </summary>
    public void SyncCloud(bool force)
    {
        CloudClient.SyncUserSettings(JsonMapper.ToJson(UserSettings), force);
    }
}
