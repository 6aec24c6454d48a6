/*
 * Runs the character tab of the main menu. Selection and buying go through GameStateMainMenu, and
 * ownership is read from the user settings. UpdateCharacter is the central refresh. It fills the
 * name and ability, shows either a buy price (in-app, bucks or coins) or a description for an
 * unowned character, raises CharacterUpdated, restarts the menu music and updates the play and
 * outfits buttons. The next and previous buttons, a LevelUpCharacter game event and Refresh all
 * call it. Initialize must run before any of this, because game and mainMenu are set only there.
 */
using UnityEngine;
using System;

public class MainMenuCharacters : MonoBehaviour
{
    public UILabel nameLabel;
    public GameObject playButton;
    public GameObject buyButton;

    public GameObject coinsPivot, bucksPivot, iapPivot;

    public UILabel coinsPrice, bucksPrice, iapPrice;

    public GameObject descriptionButton;
    public GameObject boardDescriptionBox;

    public UILabel specialAblilityLabel;

    public GameObject salesPivot;

    public UILabel salesPrice;

    public GameObject salesCoinSprite;

    public GameObject salesBuckSprite;

    public GameObject outfitsButtonPivot;

    public event Action<CharacterDefinition> CharacterUpdated;

    private GameStateMainMenu mainMenu;
    private Game game;

    private bool isBuying;

    public void Initialize(Game game)
    {
        this.game = game;

        mainMenu = game.GetGameState<GameStateMainMenu>(Game.State.MainMenu);
    }

    /// <summary>
    /// If the component is enabled before Initialize, game is still null and no handler is attached
    /// until the next disable and enable.
    /// </summary>
    private void OnEnable()
    {
        if (game == null)
        {
            return;
        }

        game.Director.GameEventManager.OnEvent += HandleOnEvent;
    }

    /// <summary>
    /// Removes the same handler OnEnable added, so a disabled tab does not refresh on events.
    /// </summary>
    private void OnDisable()
    {
        if (game == null)
        {
            return;
        }

        game.Director.GameEventManager.OnEvent -= HandleOnEvent;
    }

    /// <summary>
    /// Only LevelUpCharacter events trigger a refresh; the amount and isAbsolute arguments are
    /// ignored.
    /// </summary>
    private void HandleOnEvent(GameEventManager manager, GameEventType gameEvent, int amount, bool isAbsolute)
    {
        if (gameEvent != GameEventType.LevelUpCharacter)
        {
            return;
        }

        UpdateCharacter(); 
    }

    public void Refresh()
    {
        UpdateCharacter();
    }

    private void TabShown()
    {
        UpdatePlayButton();
    }

    /// <summary>
    /// Hiding the tab hides the buy and description buttons; TabShown updates only the play and
    /// outfits buttons.
    /// </summary>
    private void TabHidden()
    {
        buyButton.SetActive(false);
        descriptionButton.SetActive(false);
    }

    private void NextClicked(UIEvent e)
    {
        // Move(true) goes to the next character and Move(false) to the previous one; the UI must
        // refresh after the selection changes.
        mainMenu.Move(true);

        UpdateCharacter();
        
        game.Director.Sounds.characterMenuRun.Play();

        game.Director.Analytics.LogCharacterShown(mainMenu.SelectedCharacter.Name);
    }

    /// <summary>
    /// Same steps as NextClicked, moving to the previous character.
    /// </summary>
    private void PrevClicked(UIEvent e)
    {
        mainMenu.Move(false);

        UpdateCharacter();

        game.Director.Sounds.characterMenuRun.Play();

        game.Director.Analytics.LogCharacterShown(mainMenu.SelectedCharacter.Name);
    }

    public void UpdateCharacter()
    {
        nameLabel.text = mainMenu.SelectedCharacter.Name.ToUpper();
        specialAblilityLabel.text = Language.Get(mainMenu.SelectedCharacter.Ability.ToString().ToUpper()).ToUpper();

        // The sale pivot is always hidden here, even though the bucks and coins branches below
        // still fill salesPrice and its currency sprite.
        salesPivot.SetActive(false);

        Character heroCharacter = game.Director.UserSettings.Characters.GetEntityFromDefinition(mainMenu.SelectedCharacter);                                                          
        // A non-null entity means the player owns the character, so there is nothing to buy or
        // describe.
        if (heroCharacter != null)
        {
            buyButton.SetActive(false);
            descriptionButton.SetActive(false);
        }
        else
        {
            // An unowned character with the Mia model type gets the description button instead of
            // a buy button.
            if (mainMenu.SelectedCharacter.SkinModel.characterType == CharacterType.Mia)
            {
                buyButton.SetActive(false);
                descriptionButton.SetActive(true);
            }
            else
            {
                buyButton.SetActive(true);
                descriptionButton.SetActive(false);
                               
                CharacterDefinition character = mainMenu.SelectedCharacter;
                InAppProductTactileInfo iapTactileInfo = game.Director.ConfigurationManager.Config.FindInAppProductInfoFromPartialId(character.PartialIAPIdentifier);
                
                // An in-app product wins over bucks, and bucks win over coins. If none applies,
                // the price pivots keep their state from the previous character.
                if (iapTactileInfo != null)
                {
                    bucksPivot.SetActive(false);
                    coinsPivot.SetActive(false);
                    iapPivot.SetActive(true);
                                        
                    // The store's localized price is used when available; otherwise the price from
                    // the configuration is shown.
                    InAppProduct productInfo = game.Director.InAppPurchaseManager.GetProductForIdentifier(iapTactileInfo.FullIdentifier);
                    if (productInfo != null)
                    {
                        iapPrice.text = productInfo.FormattedPrice;
                    }
                    else
                    {
                        iapPrice.text = iapTactileInfo.FormattedPrice;
                    }
                }
                else if (character.BucksPrice > 0)
                {
                    bucksPivot.SetActive(true);
                    coinsPivot.SetActive(false);
                    iapPivot.SetActive(false);
                    bucksPrice.text = Language.FormatNumber(character.BucksPrice);
                    salesPrice.text = bucksPrice.text;
                    salesCoinSprite.SetActive(false);
                    salesBuckSprite.SetActive(true);
                }
                else if (character.CoinPrice > 0)
                {
                    coinsPivot.SetActive(true);
                    bucksPivot.SetActive(false);
                    iapPivot.SetActive(false);
                    coinsPrice.text = Language.FormatNumber(character.CoinPrice);
                    salesPrice.text = coinsPrice.text;
                    salesCoinSprite.SetActive(true);
                    salesBuckSprite.SetActive(false);

                }
            }
        }

        // Listeners are told about every selection, whether owned or not, before the music and
        // play button update.
        if (CharacterUpdated != null)
        {
            CharacterUpdated(mainMenu.SelectedCharacter);
        }

        // Menu music is restarted for each refresh, keyed by the selected character's name.
        game.MusicPlayer.StartMenu(game.Music, mainMenu.SelectedCharacter.Name);

        UpdatePlayButton();
    }

    private void UpdatePlayButton()
    {
        Character heroCharacter = game.Director.UserSettings.Characters.GetEntityFromDefinition(mainMenu.SelectedCharacter);

        // Only owned characters can be played.
        playButton.SetActive(heroCharacter != null);

        boardDescriptionBox.SetActive(false);

        // The outfits button needs a non-null, non-empty outfit list; it is shown even for
        // characters the player does not own.
        outfitsButtonPivot.SetActive(mainMenu.SelectedCharacter.Outfits != null && mainMenu.SelectedCharacter.Outfits.Count > 0);
    }

    private void BuyClicked(UIEvent e)
    {
        // isBuying ignores repeated taps until the purchase callback runs; the callback clears it
        // whether the purchase succeeded or failed.
        if (isBuying)
        {
            return;
        }

        isBuying = true;

        game.Director.characterDatabase.BuyCharacter(game, mainMenu.SelectedCharacter, (succed) => {
            isBuying = false;
            if (succed)
            {
                // On success the purchase is applied through mainMenu.ActiveCharacter, and the
                // analytics log uses the selected character's name.
                mainMenu.ActiveCharacter.Buy();
                
                game.Director.Analytics.LogCharacterPurchased(mainMenu.SelectedCharacter.Name);
            }
        });
    }

    private void OutfitsButtonClicked(UIEvent e)
    {
        // character is null for a character the player does not own. The dialog still opens, but
        // the callback changes and saves the outfit only when both the character and the chosen
        // item are non-null.
        Character character = game.Director.UserSettings.Characters.GetEntityFromDefinition(mainMenu.SelectedCharacter);
        game.GameMenu.OverlayViews.PushView<OutfitsView>().DoDialog(character, mainMenu.SelectedCharacter, (OutfitsViewItem selectedOutfit) => {
            if (selectedOutfit != null && character != null)
            {
                character.CurrentOutfit = selectedOutfit.Outfit.ID;
                character.ApplyOutfit();
                game.SaveUserSettings();
            }
        });
    }
}
