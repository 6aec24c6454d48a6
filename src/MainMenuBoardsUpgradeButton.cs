/*
 * Drives the button under a board in the main menu, which has two states chosen by whether the
 * player owns the board. Initialize must run first, because it stores the game and board database
 * that UpdateBoard reads. UpdateBoard shows one of two views. For a locked board (no Board object)
 * it shows a purchase view priced by in-app product, bucks or coins, greys out the first upgrade
 * price and starts a pulse on the buy or login button. For an owned board it shows the next
 * upgrade's price and bonus, or the maxed-out view when no price exists. Clicks are passed on
 * through the UpgradeClicked and BuyClicked events.
 */
using System;
using System.Collections;
using UnityEngine;

public class MainMenuBoardsUpgradeButton : MonoBehaviour
{
    public GameObject BuyPivot;
    public GameObject UpgradePivot;
    public GameObject InAppPivot;
    public GameObject GreyedOutButton;

    public UILabel upgradePriceLabel;
    public UILabel buyCoinsPriceLabel;
    public UILabel buyBucksPriceLabel;
    public UILabel inAppPriceLabel;
    public UILabel bonusToGetLabel;

    public GameObject bonusToGetPivot;
    public UILabel bonusToGetSubtitle;

    public GameObject bucksPivot;
    public GameObject coinsPivot;

    public UILabel greyedOutPriceLabel;

    public GameObject loginButton;

    public GameObject salePivot;
    public UILabel salePriceLabel;
    public UILabel salePercentageOffLabel;
    
    public GameObject maxedOutPivot;

    private BoardDatabase database;

    public event Action<MainMenuBoardsUpgradeButton> UpgradeClicked;
    public event Action<MainMenuBoardsUpgradeButton> BuyClicked;

    private Fibers.Fiber animateBuyButtonFiber;
    private Game game;

    public void Initialize(GameMenu gameMenu)
    {
        game = gameMenu.Game;
        BuyPivot.SetActive(false);
        UpgradePivot.SetActive(false);
        database = gameMenu.Game.Director.boardDatabase;
    }

    public void UpdateBoard(Board board, BoardDefinition boardDefinition)
    {
        // A null board means the player does not own this board yet; every pivot below is switched
        // from this one flag.
        bool isLocked = (board == null);

        UpgradePivot.SetActive(!isLocked);
        GreyedOutButton.SetActive(isLocked);
        // This is only a first setting; the owned branch sets the maxed-out pivot again at the end
        // from the upgrade price.
        maxedOutPivot.SetActive(!isLocked);

        if (isLocked)
        {
            bonusToGetPivot.SetActive(true);
            // A locked board shows its starting value cut down to an int, so a startingValue of
            // 12.7 shows as "+12%".
            bonusToGetLabel.text = string.Format("+{0}%", Language.FormatNumber((int) boardDefinition.startingValue));

            loginButton.SetActive(false);
            BuyPivot.SetActive(false);

            // Stops any pulse already running before a new fiber replaces the field.
            if (animateBuyButtonFiber != null)
            {
                animateBuyButtonFiber.Terminate();
            }

            InAppProductTactileInfo iapTactileInfo = game.Director.ConfigurationManager.Config.FindInAppProductInfoFromPartialId(boardDefinition.PartialIAPIdentifier);
            // The buy pivot pulses when the board has any price or in-app product; otherwise the
            // login button pulses, since nothing can be bought.
            animateBuyButtonFiber = new Fibers.Fiber(AnimateBuyButton((boardDefinition.bucksPrice > 0 || boardDefinition.coinPrice > 0 || iapTactileInfo !=null) ? BuyPivot : loginButton));
            
            // An in-app product wins over a bucks price, which wins over a coin price; when none
            // applies, these pivots keep whatever state they had before.
            if (iapTactileInfo != null)
            {
                bucksPivot.SetActive(false);
                coinsPivot.SetActive(false);
                InAppPivot.SetActive(true);
                // The store's localized price is used when the store knows the product; otherwise
                // the price from the configuration is shown.
                InAppProduct productInfo = game.Director.InAppPurchaseManager.GetProductForIdentifier(iapTactileInfo.FullIdentifier);
                if (productInfo != null)
                {
                    inAppPriceLabel.text = productInfo.FormattedPrice;
                }
                else
                {
                    inAppPriceLabel.text = iapTactileInfo.FormattedPrice;
                }

                salePivot.SetActive(iapTactileInfo.OnSale != null);

                if( iapTactileInfo.OnSale != null )
                {
                    // The sale label repeats the price just chosen above and does not compute a
                    // discounted value.
                    salePriceLabel.text = inAppPriceLabel.text;
                    salePercentageOffLabel.text = string.Format("-{0}%", iapTactileInfo.OnSale.PercentageOff);
                }

            }
            else if (boardDefinition.bucksPrice > 0)
            {
                bucksPivot.SetActive(true);
                coinsPivot.SetActive(false);
                InAppPivot.SetActive(false);
                buyBucksPriceLabel.text = Language.FormatNumber(boardDefinition.bucksPrice);
                salePivot.SetActive(false);
            }
            else if (boardDefinition.coinPrice > 0)
            {
                coinsPivot.SetActive(true);
                bucksPivot.SetActive(false);
                InAppPivot.SetActive(false);
                buyCoinsPriceLabel.text = Language.FormatNumber(boardDefinition.coinPrice);
                salePivot.SetActive(false);
            }

            // A locked board shows the level-0 upgrade price, in the greyed-out style.
            int upgradePrice = database.GetUpgradePrice(boardDefinition.rarity, 0);
            greyedOutPriceLabel.text = Language.FormatNumber(upgradePrice);
        }
        else
        {
            BuyPivot.SetActive(false);
            loginButton.SetActive(false);

            // The bonus shown is the gain from the next level. For example, values of 30 at level
            // 3 and 25 at level 2 give "+5%".
            float thisLevelValue = boardDefinition.GetModifierValue(game, board.Level + 1);
            float previousLevelValue = boardDefinition.GetModifierValue(game, board.Level);
            bonusToGetLabel.text = string.Format("+{0}%", Language.FormatNumber((int)(thisLevelValue-previousLevelValue)));
            // The localized BOARDS_BONUS text is formatted with an empty argument, and Trim
            // removes the space left where that argument went.
            bonusToGetSubtitle.text = string.Format(Language.Get("BOARDS_BONUS"), (string.Empty)).Trim();

            // Owned boards never pulse, so any pulse left over from the locked state is stopped.
            if (animateBuyButtonFiber != null)
            {
                animateBuyButtonFiber.Terminate();
            }

            int upgradePrice = database.GetUpgradePrice(boardDefinition.rarity, board.Level);
            if (upgradePrice > 0)
            {
                upgradePriceLabel.text = Language.FormatNumber(upgradePrice);
            }
            else
            {
                UpgradePivot.SetActive(false);
            }

            bonusToGetPivot.SetActive(upgradePrice > 0);
            // This reads activeSelf after the possible hide above, so maxed-out shows exactly when
            // the upgrade pivot ended up hidden.
            maxedOutPivot.SetActive(!UpgradePivot.activeSelf);
        }
    }

    /// <summary>
    /// Activates the button and pulses it once. Its scale grows by 0.1 on every axis over 0.1 s and
    /// shrinks back, so (1,1,1) goes to (1.1,1.1,1.1) and back. The exit handler puts back the
    /// scale saved at the start.
    /// </summary>
    private IEnumerator AnimateBuyButton(GameObject button)
    {
        button.SetActive(true);

        Vector3 buyButtonSize = button.transform.localScale;

        yield return new Fibers.Fiber.OnExit(() => { button.transform.localScale = buyButtonSize; });

        yield return FiberAnimations.ScaleTransform(button.transform, buyButtonSize, buyButtonSize + (Vector3.one * 0.1f), AnimationCurve.Linear(0, 0, 1, 1), 0.1f);
        yield return FiberAnimations.ScaleTransform(button.transform, buyButtonSize + (Vector3.one * 0.1f), buyButtonSize, AnimationCurve.Linear(0, 0, 1, 1), 0.1f);
    }

    /// <summary>
    /// The UIEvent argument is not used; the null check skips raising the event when nobody has
    /// subscribed.
    /// </summary>
    private void Upgrade(UIEvent e)
    {
        if (UpgradeClicked != null)
        {
            UpgradeClicked(this);
        }
    }

    private void Buy(UIEvent e)
    {
        if (BuyClicked != null)
        {
            BuyClicked(this);
        }
    }
}
