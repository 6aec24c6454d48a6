using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// The start: the host creates the object that carries this component. Scenes are not part of this
/// project, so Awake builds in code what the scene would hold, then enters the main menu.
/// </summary>
public class Game : MonoBehaviour
{
    public enum State
    {
        MainMenu,
        Playing,
        FallingDown,
        GameOver
    }

    /// <summary>
    /// A level that the level editor asks to play, or null.
    /// </summary>
    public static string PlayThisLevel;

    private static readonly JsonSerializerOptions dataOptions = new JsonSerializerOptions
    {
        IncludeFields = true,
        Converters = { new JsonStringEnumConverter(), new AudioClipConverter() },
    };

    public GameDirector Director;
    public GameMenu GameMenu;
    public MusicPlayer MusicPlayer;
    public Music Music;
    public GameCamera gameCamera;
    public Player Player;
    public GameStartEnvironment StartEnvironment;
    public LevelSpawner LevelSpawner;
    public Helicopter Helicopter;
    public FallingDownEnvironment FallingDownEnvironment;

    private readonly Dictionary<State, GameState> states = new Dictionary<State, GameState>();
    private GameState current;

    public State CurrentState { get; private set; }
    /// <summary>
    /// While set, changes of the currency are not announced to the user.
    /// </summary>
    public bool DisableCurrecyNotification { get; set; }
    public State OldState { get; private set; }

    private void Awake()
    {
        // Templates stay under an inactive object, as prefabs stay out of play.
        Transform prefabs = new GameObject("Prefabs").transform;
        prefabs.parent = transform;
        prefabs.gameObject.SetActive(false);

        GameObject characterPrefab = Build<MainMenuCharacter>(prefabs).gameObject;
        Director = Build<GameDirector>(transform, director =>
        {
            director.Game = this;
            director.mainMenuCharacterPrefab = characterPrefab;
        });
        Director.characterDatabase.entities = LoadData<List<CharacterDefinition>>("Characters");
        Director.boardDatabase.entities = LoadData<List<BoardDefinition>>("Boards");
        Director.boardDatabase.upgradePrices = LoadData<Dictionary<BoardRarity, List<int>>>("BoardUpgradePrices");
        Director.petDatabase.entities = LoadData<List<PetDefinition>>("Pets");
        Director.boostDatabase.entities = LoadData<List<BoostDefinition>>("Boosts");
        Director.Sounds = LoadData<SoundDatabase>("Sounds");
        Director.InAppPurchaseManager = new InAppPurchaseManager(this, LoadData<List<InAppProduct>>("StoreProducts"));
        Director.FacebookRequestManager = new FacebookRequestManager(Director.FacebookClient);
        AudioPool.InitializePool(8);
        foreach (CharacterDefinition character in Director.characterDatabase.entities)
        {
            character.SkinModel = Build<GamePlayerSkin>(prefabs);
            CharacterTypeHelper.TryGetFromID(character.ID, out character.SkinModel.characterType);
        }
        foreach (BoardDefinition board in Director.boardDatabase.entities)
        {
            board.prefab = new GameObject(board.Name);
            board.prefab.transform.parent = prefabs;
        }
        foreach (PetDefinition pet in Director.petDatabase.entities)
        {
            pet.Prefab = new GameObject(pet.Name);
            pet.Prefab.transform.parent = prefabs;
        }
        Director.UserSettings = UserSettings.Load(Director);
        GameDirector.StaticUserSettings = Director.UserSettings;

        BuildScene();

        BuildMenu(prefabs);
        states[State.MainMenu] = new GameStateMainMenu();
        states[State.Playing] = new GameStatePlaying();
        states[State.FallingDown] = new GameStateFallingDown { Environment = FallingDownEnvironment };
        states[State.GameOver] = new GameStateGameOver();
        foreach (GameState state in states.Values)
        {
            state.Setup(this);
        }
        GameMenu.Initialize(this);

        ThemeManager.Instance.CurrentTheme = ThemeTypes.NewYork;
        SetState(State.MainMenu);
        Director.IsFullyInitialized = true;
    }

    /// <summary>
    /// The start environment with its cameras and the carousel's places, and the gameplay.
    /// </summary>
    private void BuildScene()
    {
        StartEnvironment = Build<GameStartEnvironment>(transform);
        StartEnvironment.IdleCamera.transform.position = new Vector3(0, 2, -6);
        StartEnvironment.IdleCamera.transform.rotation = Quaternion.Euler(10, 0, 0);
        StartEnvironment.IdleCamera.fieldOfView = 50;
        StartEnvironment.locationPrev.transform.position = new Vector3(-2, 0, 1);
        StartEnvironment.locationPrev.offset = new Vector3(-3, 0, 0);
        StartEnvironment.locationNext.transform.position = new Vector3(2, 0, 1);
        StartEnvironment.locationNext.offset = new Vector3(3, 0, 0);
        StartEnvironment.petLocation.position = new Vector3(1, 0, -1);
        StartEnvironment.petLocation.rotation = Quaternion.Euler(0, 180, 0);
        StartEnvironment.Initialize(this);

        gameCamera = Build<GameCamera>(transform);
        Player = Build<Player>(transform);
        LevelSpawner = Build<LevelSpawner>(transform);
        Helicopter = Build<Helicopter>(transform);
        FallingDownEnvironment = Build<FallingDownEnvironment>(transform);
        MusicPlayer = Build<MusicPlayer>(transform);
        Music = Build<Music>(transform);
        Music.menuTracks.Add(Resources.Load<AudioClip>("Music/Menu"));
        foreach (CharacterDefinition character in Director.characterDatabase.entities)
        {
            Music.menuTracks.Add(Resources.Load<AudioClip>("Music/" + character.Name));
        }
    }

    /// <summary>
    /// The menu with every view; then what the views' scene would arrange: the main menu's two tab
    /// buttons, the friend lists' cell, the spin view's share button and wheel colours, the parts of
    /// the wheel's slot under the pivot that the winner moves, and the prices and labels of the
    /// character browser and the boards panel under the pivots that show them.
    /// </summary>
    private void BuildMenu(Transform prefabs)
    {
        GameMenu = Build<GameMenu>(transform);
        foreach (Type view in typeof(View).Assembly.GetTypes())
        {
            if (view.IsSubclassOf(typeof(View)))
            {
                Build(view, GameMenu.transform, null, false);
            }
        }
        MainMenuView mainMenu = GameMenu.GetComponentsInChildren<MainMenuView>(true)[0];
        Build<UITabButton>(mainMenu.tabs.transform).name = "CharactersTab";
        Build<UITabButton>(mainMenu.tabs.transform).name = "BoardsTab";
        GameObject friendCell = Build<AskForLivesCell>(prefabs).gameObject;
        friendCell.AddComponent<Collider>();
        GameMenu.GetComponentsInChildren<AskForLivesView>(true)[0].itemPrefab = friendCell;
        GameMenu.GetComponentsInChildren<InviteFriendsView>(true)[0].itemPrefab = friendCell;
        SpinTheWheelView spinView = GameMenu.GetComponentsInChildren<SpinTheWheelView>(true)[0];
        spinView.shareButton.prefab = Build<ShareButton>(prefabs).gameObject;
        spinView.wheel.center.segmentColors = LoadData<SpinTheWheelCenter.SegmentColors[]>("WheelColors");
        SpinTheWheelItem item = spinView.wheel.itemPrefab;
        Under(item.animatingPivot.gameObject, item.boardRotator.gameObject, item.prize.gameObject, item.descriptionPivot.gameObject, item.levelUpPivot);
        Under(item.boardRotator.gameObject, item.boardLocation.gameObject);
        Under(item.descriptionPivot.gameObject, item.descriptionLabel.gameObject);
        Under(item.levelUpPivot, item.levelLabel.gameObject);
        MainMenuCharacters browser = mainMenu.characters;
        Under(browser.coinsPivot, browser.coinsPrice.gameObject);
        Under(browser.bucksPivot, browser.bucksPrice.gameObject);
        Under(browser.iapPivot, browser.iapPrice.gameObject);
        Under(browser.salesPivot, browser.salesPrice.gameObject);
        Under(browser.buyButton, browser.coinsPivot, browser.bucksPivot, browser.iapPivot, browser.salesPivot);
        MainMenuBoardsUpgradeButton boardButton = mainMenu.boards.upgradeButton;
        Under(boardButton.UpgradePivot, boardButton.upgradePriceLabel.gameObject);
        Under(boardButton.coinsPivot, boardButton.buyCoinsPriceLabel.gameObject);
        Under(boardButton.bucksPivot, boardButton.buyBucksPriceLabel.gameObject);
        Under(boardButton.InAppPivot, boardButton.inAppPriceLabel.gameObject);
        Under(boardButton.GreyedOutButton, boardButton.greyedOutPriceLabel.gameObject);
        Under(boardButton.bonusToGetPivot, boardButton.bonusToGetLabel.gameObject, boardButton.bonusToGetSubtitle.gameObject);
        Under(boardButton.salePivot, boardButton.salePriceLabel.gameObject, boardButton.salePercentageOffLabel.gameObject);
        Under(boardButton.BuyPivot, boardButton.coinsPivot, boardButton.bucksPivot, boardButton.InAppPivot, boardButton.salePivot);
    }

    private static void Under(GameObject pivot, params GameObject[] children)
    {
        foreach (GameObject child in children)
        {
            child.transform.parent = pivot.transform;
        }
    }

    private void Update()
    {
        if (current != null)
        {
            current.Step();
        }
    }

    public void SetState(State state)
    {
        if (current != null)
        {
            OldState = CurrentState;
            current.Disable();
        }
        CurrentState = state;
        current = states[state];
        current.Enable();
    }

    /// <summary>
    /// Shows the theme loading while the theme's assets load, then the game is in the theme.
    /// </summary>
    public void TravelToTheme(ThemeTypes theme)
    {
        FiberCtrl.Pool.Run(DoTravelToTheme(theme));
    }

    private IEnumerator DoTravelToTheme(ThemeTypes theme)
    {
        ThemeLoadingView view = GameMenu.OverlayViews.PushView<ThemeLoadingView>();
        view.Show(theme, null);
        yield return null;
        // The theme's assets are blank placeholders here, so they are all loaded at once.
        view.SetProgress(1f);
        ThemeManager.Instance.CurrentTheme = theme;
        view.Close();
    }

    public T GetGameState<T>(State state) where T : GameState
    {
        return (T)states[state];
    }

    public void SaveUserSettings()
    {
        Director.UserSettings.Save();
    }

    public void ResetModules(bool firstTime)
    {
        LevelSpawner.ResetModules(firstTime);
    }

    public void UpdateModulesFromCamera(Camera camera, float x, bool force)
    {
        LevelSpawner.UpdateModules(camera, x, force);
    }

    /// <summary>
    /// Data that a scene or the server would hold, from src/Resources.
    /// </summary>
    public static T LoadData<T>(string name)
    {
        return JsonSerializer.Deserialize<T>(Resources.Load<TextAsset>(name).text, dataOptions);
    }

    /// <summary>
    /// In the data, a sound's clip is the path of the asset.
    /// </summary>
    private class AudioClipConverter : JsonConverter<AudioClip>
    {
        public override AudioClip Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return Resources.Load<AudioClip>(reader.GetString());
        }

        public override void Write(Utf8JsonWriter writer, AudioClip value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.name);
        }
    }

    private static T Build<T>(Transform parent, Action<T> set = null) where T : Component
    {
        return (T)Build(typeof(T), parent, component => set?.Invoke((T)component), true);
    }

    /// <summary>
    /// A new child object with the component. A scene would set the component's public references:
    /// here those still unset get new child objects of their types, blank placeholders, and unset
    /// curves go straight from 0 to 1.
    /// </summary>
    private static Component Build(Type type, Transform parent, Action<Component> set, bool active)
    {
        GameObject go = new GameObject(type.Name);
        go.SetActive(false);
        go.transform.parent = parent;
        Component component = go.AddComponent(type);
        if (set != null)
        {
            set(component);
        }
        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type fieldType = field.FieldType;
            if (fieldType == typeof(AnimationCurve) && field.GetValue(component) == null)
            {
                field.SetValue(component, AnimationCurve.Linear(0, 0, 1, 1));
            }
            if (field.GetValue(component) != null || !(fieldType == typeof(GameObject) || fieldType.IsSubclassOf(typeof(Component))))
            {
                continue;
            }
            if (fieldType == typeof(GameObject) || fieldType == typeof(Transform))
            {
                GameObject child = new GameObject(field.Name);
                child.transform.parent = go.transform;
                field.SetValue(component, fieldType == typeof(GameObject) ? (object)child : child.transform);
            }
            else
            {
                Component child = Build(fieldType, go.transform, null, true);
                child.gameObject.name = field.Name;
                field.SetValue(component, child);
            }
        }
        go.SetActive(active);
        return component;
    }
}
