using UnityEngine;

/// <summary>
/// What the user has: currency, characters, boards and pets. Save keeps it in PlayerPrefs; Load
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

    [JsonSerializable("tutorial")]
    public bool TutorialActive { get; set; }

    public void Save()
    {
        PlayerPrefs.SetString(PrefsKey, JsonMapper.ToJson(this));
    }

    /// <summary>
    /// A new user owns the first character and the first board of the data, and uses them.
    /// </summary>
    public static UserSettings Load(GameDirector director)
    {
        string saved = PlayerPrefs.GetString(PrefsKey, null);
        if (saved == null)
        {
            UserSettings settings = new UserSettings
            {
                Currency = new Currency(),
                Characters = new EntityManager<CharacterDefinition, Character>(),
                Boards = new EntityManager<BoardDefinition, Board>(),
                Pets = new PetManager(),
            };
            settings.Characters.Current = settings.Characters.Create(director.characterDatabase.entities[0]);
            settings.Boards.Current = settings.Boards.Create(director.boardDatabase.entities[0]);
            return settings;
        }
        UserSettings loaded = JsonMapper.FromJson<UserSettings>(saved);
        loaded.Characters.Resolve(director.characterDatabase);
        loaded.Boards.Resolve(director.boardDatabase);
        loaded.Pets.Resolve(director.petDatabase);
        return loaded;
    }
}
