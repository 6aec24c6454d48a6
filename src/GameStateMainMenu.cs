/*
 * Runs the main menu as a game state built around a carousel of characters. Initialize creates one
 * MainMenuCharacter per database definition that has a user entity or has not expired, focuses the
 * current one and lays them out. OnEnabled prepares the start environment, camera and modules,
 * repositions the characters, and shows the menu or tutorial view. It also subscribes to shop and
 * game events, which OnDisabled removes. Move shifts the selection by one with wraparound and
 * animates the carousel on a fiber that Logic steps every frame, alongside each character.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fibers;
using System.Collections;
using UnityEngine;

public class GameStateMainMenu : GameState
{
    public GameStateMainMenu()
        : base()
    {
    }

    List<MainMenuCharacter> characters;
    public bool DontShowMenu;

    bool isFirstTime;


    // ---- Game State overrides ---- //
    
    protected override void Initialize(Game game)
    {
        using (new BasicProfilerTimer("GameStateMainMenu.Initialize()"))
        {
            isFirstTime = true;
            characters = new List<MainMenuCharacter>();
            for (int i = 0; i < game.Director.characterDatabase.entities.Count; ++i)
            {
                if( game.Director.UserSettings.Characters.Current != null && 
                    game.Director.UserSettings.Characters.Current.Definition == game.Director.characterDatabase.entities[i])
                {
                    // This is set before CreateCharacter, to the carousel index that the current
                    // character gets, so it is created with isInFocus true.
                    selectedCharacter = characters.Count;
                }

                // A definition with a user entity always gets a character, with its outfit applied
                // first. One without an entity is skipped once HasExpired reports true for the
                // current config.
                bool createCharacter = true;
                Character entityFromDefinition = game.Director.UserSettings.Characters.GetEntityFromDefinition(game.Director.characterDatabase.entities[i]);
                if (entityFromDefinition != null)
                {
                    entityFromDefinition.ApplyOutfit();
                    createCharacter = true;
                }
                else
                {
                    createCharacter = !game.Director.characterDatabase.entities[i].HasExpired(game.Director.ConfigurationManager.Config);
                }

                if (createCharacter)
                {
                    // The comparison is true only for the definition just matched, since it is
                    // about to take that index. If nothing matches, _selectedCharacter keeps its
                    // default 0, so the first character created is focused.
                    CreateCharacter(game.Director.characterDatabase.entities[i], selectedCharacter == characters.Count);
                }
            }
            
            // These calls read ActiveCharacter and the selected index, so they must run after the
            // list is filled.
            EnsureGameAnimationsLoadedForActiveCharacter();
            UpdateCharacterBoards();
            PositionCharacters(selectedCharacter);
            moveFiber = new Fiber(FiberBucket.Manual);
            UpdatePets();
        }
    }

	
    /// <summary>Loads the game animations for the active character if they are not loaded yet</summary>
    public void EnsureGameAnimationsLoadedForActiveCharacter()
    {
        AnimationPlayer animationPlayer = ActiveCharacter.Character.SkinModel.animationPlayer;
        // Game animations stay loaded for one character: when the active one lacks them, every
        // character's are unloaded first and then only the active one's are loaded.
        if (!animationPlayer.AreGameAnimationsLoaded())
        {
            for (int i = 0; i < characters.Count; ++i)
            {
                MainMenuCharacter c = characters[i];
                c.Character.SkinModel.animationPlayer.UnloadGameAnimations();
            }
            animationPlayer.LoadGameAnimations();
        }
    }

    private MainMenuCharacter CreateCharacter(CharacterDefinition character, bool isInFocus)
    {
        GameObject go = (GameObject)GameObject.Instantiate(game.Director.mainMenuCharacterPrefab);
        MainMenuCharacter mainMenuCharacter = go.GetComponent<MainMenuCharacter>();
        
        mainMenuCharacter.Initialize(character, isInFocus);
        characters.Add(mainMenuCharacter);
        return mainMenuCharacter;
    }

    protected override void OnEnabled()
    {
        // The first enable follows Initialize and skips the cloud sync; later returns to the menu
        // do sync.
        if (!isFirstTime)
        {
            game.Director.SyncCloud(false);
        }

        game.MusicPlayer.StartMenu(game.Music, SelectedCharacter.Name);

        AlignCamera(
            game.StartEnvironment.camera,
            game.StartEnvironment.IdleCamera);

        UpdatePets();

        // The gameplay camera is parked and disabled, and the start environment camera is used
        // instead.
        game.gameCamera.transform.position = new Vector3(2, 0, 0);
        game.gameCamera.SetEnabled(false);

        game.LevelSpawner.GameElementSpawner.Clear(game.StartEnvironment.ModuleSpawnLocation.position);
        
        // Modules are reset and then refilled around position 0, seen from the parked gameplay
        // camera.
        game.ResetModules(isFirstTime);
        game.UpdateModulesFromCamera(game.gameCamera.camera, 0, false);

        game.StartEnvironment.camera.enabled = true;

        for (int i = 0; i < characters.Count; ++i)
        {
            characters[i].ReattachSkin();
        }

        PositionCharacters(selectedCharacter);

        // These handlers live only while the state is enabled, and OnDisabled removes the same
        // two, so enables and disables must stay paired to avoid duplicate calls.
        ShopItem.ShopItemTypePurchased += HandleShopItemShopItemTypePurchased;
        game.Director.GameEventManager.OnEvent += HandleOnEvent;

        //If we play level and come from editor, remove tutorial flag to show main menu
        if (Game.PlayThisLevel != null)
            game.Director.UserSettings.TutorialActive = false;

        // DontShowMenu suppresses the view for one enable only, because it is cleared right after.
        if (!DontShowMenu)
        {
            if (!game.Director.UserSettings.TutorialActive)
                game.GameMenu.MainViews.ShowView<MainMenuView>().Show(isFirstTime);
            else
                game.GameMenu.MainViews.ShowView<StartTutorialView>();
        }

        DontShowMenu = false;

        isFirstTime = false;

        game.Helicopter.gameObject.SetActive(false);
    }

    public void HideAllCharacters()
    {
        for (int i = 0; i < characters.Count; ++i) { characters[i].gameObject.SetActive(false); }
    }
   

    /// <summary>
    /// Only BuyBoard refreshes the boards and the sale sticker; amount and isAbsolute are ignored.
    /// </summary>
    private void HandleOnEvent(GameEventManager manager, GameEventType gameEvent, int amount, bool isAbsolute)
    {
        if (gameEvent == GameEventType.BuyBoard)
        {
            UpdateCharacterBoards();
            game.GameMenu.GetView<MainMenuView>().boards.UpdateSaleSticker();
        }
    }

    protected override void OnDisabled()
    {
        game.StartEnvironment.camera.enabled = false;

        ShopItem.ShopItemTypePurchased -= HandleShopItemShopItemTypePurchased;
        game.Director.GameEventManager.OnEvent -= HandleOnEvent;
    }


    // ---- logic ---- 

    Fiber moveFiber;
        
    /// <summary>
    /// moveFiber is stepped by hand here once per frame, so a carousel move advances only while
    /// this state's logic runs.
    /// </summary>
    protected override IEnumerator Logic()
    {
        while (true)
        {
            moveFiber.Step();

            for (int i = 0; i < characters.Count; ++i)
            {
                characters[i].Step();
            }

            yield return null;
        }
    }

    void AlignCamera(Camera camera, Camera alignToThis)
    {
        camera.transform.position = alignToThis.transform.position;
        camera.transform.rotation = alignToThis.transform.rotation;
        camera.fieldOfView = alignToThis.fieldOfView;
    }

    int _selectedCharacter;
    /// <summary>
    /// The setter clears IsInFocus on the old index and sets it on the new one, each only when that
    /// index lies inside the list. During Initialize, a value equal to Count is therefore stored
    /// without touching any character.
    /// </summary>
    int selectedCharacter { get { return _selectedCharacter; } set 
    { 
        if(_selectedCharacter >= 0 && _selectedCharacter < characters.Count)
            characters[_selectedCharacter].IsInFocus = false; 

        _selectedCharacter = value;

        if(_selectedCharacter >= 0 && _selectedCharacter < characters.Count)
            characters[_selectedCharacter].IsInFocus = true; 
    } }

    /// <summary>
    /// A request is ignored while a previous move is still running. With 5 characters at index 0,
    /// backward gives -1, then +5 = 4, and 4 % 5 = 4. Forward from 4 gives 5 % 5 = 0. The animation
    /// uses the old index and the direction, and the user's current character changes only when the
    /// new one has an entity.
    /// </summary>
    public void Move(bool forward)
    {
        if (!moveFiber.IsTerminated)
            return;

        int index = selectedCharacter;
        int direction = forward ? 1 : -1;

        int newIndex = selectedCharacter + direction;
        if (newIndex < 0)
            newIndex += characters.Count;

        newIndex %= characters.Count;
        selectedCharacter = newIndex;
        
        moveFiber.Start(MoveCharacters(index, direction));

        var c = game.Director.UserSettings.Characters.GetEntityFromDefinition(SelectedCharacter);
        if (c != null)
            game.Director.UserSettings.Characters.Current = c;
    }

    /// <summary>
    /// This jumps straight to the layout without animation. If no entry matches, the selection is
    /// left unchanged.
    /// </summary>
    public void FocusCharacter(Character character)
    {
        for (int i = 0; i < characters.Count; ++i)
        {
            if (characters[i].Character == character.Definition)
            {
                selectedCharacter = i;
                PositionCharacters(i);
                break;
            }
        }
    }

    /// <summary>
    /// Shows only the focused character and its two wrapped neighbours and hides the rest. With one
    /// character, all three indices are the same, so it ends up on the next location.
    /// </summary>
    void PositionCharacters(int index)
    {
        int left = GetCharacterIndex(index - 1);
        int right = GetCharacterIndex(index + 1);

        for (int i = 0; i < characters.Count; ++i)
        {
            bool deactivate = !(i == left || i == index || i == right);
            characters[i].gameObject.SetActive(!deactivate);
        }


        characters[index].transform.position = game.StartEnvironment.locationFocus.transform.position;
        characters[left].transform.position = game.StartEnvironment.locationPrev.transform.position;
        characters[right].transform.position = game.StartEnvironment.locationNext.transform.position;

        for (int i = 0; i < characters.Count; ++i)
            characters[i].Repositioned();
    }

    /// <summary>
    /// Wraps any index into 0..Count-1. With 5 characters, -2 becomes 3 and 7 becomes 2.
    /// </summary>
    int GetCharacterIndex(int index)
    {
        while (index < 0)
            index += characters.Count;

        return index % characters.Count;
    }

    /// <summary>
    /// Runs four moves together over 0.75 seconds, all from the layout around the old index.
    /// Backward sends the old focus to next, brings old previous into focus, slides old next from
    /// next to locationNext.GetPosition(), and brings the character two to the left from
    /// locationPrev.GetPosition() to previous. Forward mirrors this.
    /// </summary>
    IEnumerator MoveCharacters(int index, int direction)
    {
        const float duration = 0.75f;

        int left = GetCharacterIndex(index - 1);
        int right = GetCharacterIndex(index + 1);

        if (direction < 0)
        {
            int moveInIndex = GetCharacterIndex(index - 2);

            yield return FiberHelper.Compound(new IEnumerator[]{
                    characters[index].Move(game.StartEnvironment.locationFocus.transform.position, game.StartEnvironment.locationNext.transform.position, duration, false, false),     // Previous focus character
                    characters[left].Move(game.StartEnvironment.locationPrev.transform.position, game.StartEnvironment.locationFocus.transform.position, duration, true, false),    // Old Previous
                    characters[right].Move(game.StartEnvironment.locationNext.transform.position, game.StartEnvironment.locationNext.GetPosition(), duration, false, true),    // Old Next
                    characters[moveInIndex].Move(game.StartEnvironment.locationPrev.GetPosition(), game.StartEnvironment.locationPrev.transform.position, duration, false, false),
                }
            );
        }
        else
        {
            int moveInIndex = GetCharacterIndex(index + 2);

            yield return FiberHelper.Compound(new IEnumerator[]{
                    characters[index].Move(game.StartEnvironment.locationFocus.transform.position, game.StartEnvironment.locationPrev.transform.position, duration, false, false),
                    characters[left].Move(game.StartEnvironment.locationPrev.transform.position, game.StartEnvironment.locationPrev.GetPosition(), duration, false, true),
                    characters[right].Move(game.StartEnvironment.locationNext.transform.position, game.StartEnvironment.locationFocus.transform.position, duration, true, false),
                    characters[moveInIndex].Move(game.StartEnvironment.locationNext.GetPosition(), game.StartEnvironment.locationNext.transform.position, duration, false, false),
                }
            );
        }
    }

    public CharacterDefinition SelectedCharacter
    {
        get
        {
            return ActiveCharacter.Character;
        }
    }

    public void UpdateCharacterBoards()
    {
        for (int i = 0; i < characters.Count; ++i)
        {
            // Every carousel character shows the user's current board.
            characters[i].UpdateBoard(game.Director.UserSettings.Boards.Current.Definition);
        }
    }

    public MainMenuCharacter ActiveCharacter
    {
        get
        {
            // The modulo keeps a stored index equal to Count in range. With an empty list it
            // divides by zero and throws.
            return characters[selectedCharacter % characters.Count];
        }
    }

    public void UpdatePets()
    {
        // Without a current pet, nothing is moved.
        if (game.Director.UserSettings.Pets.CurrentPet != null)
        {
            game.Director.UserSettings.Pets.CurrentPet.transform.position = game.StartEnvironment.petLocation.position;
            game.Director.UserSettings.Pets.CurrentPet.transform.rotation = game.StartEnvironment.petLocation.rotation;
        }
    }

    void HandleShopItemShopItemTypePurchased(ShopItemType obj)
    {
        // Only skateboard purchases refresh the boards; other item types are ignored.
        if (obj == ShopItemType.Skateboard)
        {
            UpdateCharacterBoards();
            game.GameMenu.GetView<MainMenuView>().boards.UpdateSaleSticker();
        }
    }
}
