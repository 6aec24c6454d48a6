using UnityEngine;

/// <summary>
/// What the user has: currency, characters, boards, pets, boosts and tokens, and the game's settings. Save keeps it in PlayerPrefs; Load
/// gives it back at the start.
/// </summary>
public class UserSettings
{
    private const string PrefsKey = "UserSettings";

    [JsonSerializable("currency")]
    public Currency Currency { get; set; }

    [JsonSerializable("characters")]
    public EntityManager<CharacterDefinition, Character> Characters { get; set; }

    [JsonSerializable("boards")]
    public EntityManager<BoardDefinition, Board> Boards { get; set; }

    [JsonSerializable("pets")]
    public PetManager Pets { get; set; }

    [JsonSerializable("boosts")]
    public BoostManager Boosts { get; set; }

    [JsonSerializable("tokens")]
    public TokenManager Tokens { get; set; }

    [JsonSerializable("settings")]
    public GameSettings Settings { get; set; }

    [JsonSerializable("tutorial")]
    public bool TutorialActive { get; set; }

    public void Save()
    {
        PlayerPrefs.SetString(PrefsKey, JsonMapper.ToJson(this));
    }

    /// <summary>
    /// A new user owns the first character and the first board of the data, and uses them. The user
    /// holds a stock of each boost.
    /// </summary>
    public static UserSettings Load(GameDirector director)
    {
        string saved = PlayerPrefs.GetString(PrefsKey, null);
        UserSettings settings;
        if (saved == null)
        {
            settings = new UserSettings
            {
                Currency = new Currency(),
                Characters = new EntityManager<CharacterDefinition, Character>(),
                Boards = new EntityManager<BoardDefinition, Board>(),
                Pets = new PetManager(),
                Boosts = new BoostManager(),
                Tokens = new TokenManager(),
                Settings = new GameSettings(),
            };
            settings.Characters.Current = settings.Characters.Create(director.characterDatabase.entities[0]);
            settings.Boards.Current = settings.Boards.Create(director.boardDatabase.entities[0]);
        }
        else
        {
            settings = JsonMapper.FromJson<UserSettings>(saved);
            settings.Characters.Resolve(director.characterDatabase);
            settings.Boards.Resolve(director.boardDatabase);
            settings.Pets.Resolve(director.petDatabase);
            settings.Boosts.Resolve(director.boostDatabase);
        }
        foreach (BoostDefinition boost in director.boostDatabase.entities)
        {
            if (settings.Boosts.GetEntityFromDefinition(boost) == null)
            {
                settings.Boosts.Create(boost);
            }
        }
        return settings;
    }
}
