/*
 * Runs a spin-the-wheel prize screen. Show borrows the character's skin model into this view,
 * prepares the wheel and starts Flow on a fiber that Update steps each frame. Flow spins the wheel
 * while WheelZoomAnimation follows the wheel's state to zoom in, pick up the winning item and pass
 * its prize to GivePrize. GivePrize adds a new board, raises an owned board's level, increments a
 * token or completes a shop item, then saves user settings. CloseView hands the skin back to its
 * old parent and layer, stops the fiber, fires follow-up events and calls the onFinished callback.
 */
using System;
using UnityEngine;

public class SpinTheWheelView : View, IGameView
{    
    /// <summary>
    /// Temporary parent for the borrowed character skin while the view is open.
    /// </summary>
    public Transform characterPivot;
    /// <summary>
    /// Initialize turns off automatic instance creation here and initializes the instance as a
    /// ShareButton.
    /// </summary>
    public Instantiator2 shareButton;
    public SpinTheWheelWheel wheel;

    public Animation wheelZoomAnimator;
    public Transform prizePivot;

    public GameObject sharePivot;
    public GameObject tabToClose;


	private GamePlayerSkin skin;
	/// <summary>
	/// Idle and claim animations are looked up by name in Show. CloseView replays originalAnimation
	/// so the skin leaves in the animation it arrived with.
	/// </summary>
	private AnimationDatabase.AnimationEntry idle;
	private AnimationDatabase.AnimationEntry yeah;
	private AnimationDatabase.AnimationEntry originalAnimation;


	/// <summary>
	/// Parent of the skin before Show reparents it. CloseView puts the skin back under it.
	/// </summary>
	Transform oldTransform;

    /// <summary>
    /// Layer the skin had before Show moved it onto this view's layer. CloseView restores it.
    /// </summary>
    private int skinLayer;

    Game game;

    /// <summary>
    /// Created with the Manual bucket, so it advances only when Update calls Step.
    /// </summary>
    Fibers.Fiber flowFiber;

    private delegate void CloseClickedHandler();
    /// <summary>
    /// Left null until Flow reaches the tap-to-close stage, so earlier clicks have no effect.
    /// </summary>
    CloseClickedHandler closeClickedHandler;

    /// <summary>
    /// These three flags are reset in Show and set by GivePrize. CloseView reads the first two, and
    /// callers read the third through BoardsWereChanged.
    /// </summary>
    private bool tokenWasGiven;
    private bool boardWasGiven;
    private bool boardsWereChanged;

    System.Action<SpinTheWheelView> onFinishedEvent;
    SpinWheelDefinition spinWheel;

    public bool BoardsWereChanged { get { return boardsWereChanged; } }

    /// <summary>
    /// Must run before Show, which relies on game, the initialized wheel and flowFiber.
    /// </summary>
    public void Initialize(GameMenu gameMenu)
    {
        this.game = gameMenu.Game;

        shareButton.DisableAutomaticInstanceCreation = true;
        shareButton.GetInstanceAs<ShareButton>().Initialize(game);

        this.wheel.Initialize(game);
        flowFiber = new Fibers.Fiber(Fibers.FiberBucket.Manual);
    }

    /// <summary>
    /// Each call resets the finished state and the prize flags, so the view can be shown again for
    /// another spin.
    /// </summary>
    public void Show(Character character, SpinWheelDefinition spinWheel, System.Action<SpinTheWheelView> onFinished)
    {
        finished = false;

        tokenWasGiven = false;
        boardWasGiven = false;
        boardsWereChanged = false;

        this.spinWheel = spinWheel;

        this.onFinishedEvent = onFinished;

        this.skin = character.Definition.SkinModel;
        this.skinLayer = this.skin.gameObject.layer;
        this.oldTransform = this.skin.transform.parent;
        // Reparent the skin and zero its local transform so it sits exactly at characterPivot on
        // this view's layer.
        this.skin.transform.parent = this.characterPivot;
        this.skin.transform.localScale = Vector3.one;
        this.skin.transform.localPosition = Vector3.zero;
        this.skin.transform.localRotation = Quaternion.identity;
        NGUITools.SetLayer(this.skin.gameObject, gameObject.layer);
        this.skin.gameObject.SetActive(true);
        // Capture the current animation before idle replaces it, so CloseView can restore it.
        this.originalAnimation = this.skin.animationPlayer.CurrentAnimation;
		this.idle = this.skin.animationPlayer.GetAnimation("LevelUpIdle");
        this.yeah = this.skin.animationPlayer.GetAnimation("LevelUpClaim");


        this.skin.animationPlayer.Play(this.idle, false, 0f, true);

        this.wheel.UpdateWheel(game, spinWheel);

        // This event is fired on every Show, before the spin starts.
        game.Director.GameEventManager.FireEvent(GameEventType.SpinTheWheel, 1, false, spinWheel.BoardCategory);

        // The fiber only begins running on the next Update that steps it.
        flowFiber.Start(Flow());
    }

    bool finished;
    public bool Finished { get { return finished; } }


    /// <summary>
    /// The skin is restored before the reference is cleared. finished is set before the callback
    /// runs, so the callback already sees Finished as true.
    /// </summary>
    private void CloseView()
    {
        this.skin.transform.parent = this.oldTransform;
        this.skin.transform.localScale = Vector3.one;
        this.skin.transform.localRotation = Quaternion.identity;
        this.skin.transform.localPosition = Vector3.zero;
        NGUITools.SetLayer(this.skin.gameObject, this.skinLayer);
        this.skin.animationPlayer.Play(this.originalAnimation, false, 0f, false);
        this.skin = null;

        this.finished = true;

        if (flowFiber != null)
            flowFiber.Terminate();

        
        // Prize checks run only when GivePrize actually incremented a token.
        if (tokenWasGiven)
        {
            game.Director.UserSettings.Tokens.CheckForPrizes(game);
        }

        // The BuyBoard event fires only for a newly created board, not for a level-up.
        if (boardWasGiven)
        {
            game.Director.GameEventManager.FireEvent(GameEventType.BuyBoard);
        }

        if (onFinishedEvent != null)
            onFinishedEvent(this);
    }

    /// <summary>
    /// This is the only place the manual fiber is advanced.
    /// </summary>
    private void Update()
    {
        if (flowFiber != null)
            flowFiber.Step();
    }



    private System.Collections.IEnumerator Flow()
    {
        // Currency notifications stay off while the flow runs. The OnExit action registered next
        // switches them back on.
        game.DisableCurrecyNotification = true;

        yield return new Fibers.Fiber.OnExit(() =>
        {
            game.DisableCurrecyNotification = false;
        });
        
        // Put the zoom target back to a neutral, unzoomed pose so a repeated Show starts from the
        // same framing.
        this.wheelZoomAnimator.Stop();
        this.wheelZoomAnimator.transform.localScale = Vector3.one;
        this.wheelZoomAnimator.transform.localPosition = Vector3.zero;
        this.wheelZoomAnimator.transform.localRotation = Quaternion.identity;

        this.sharePivot.SetActive(false);
        
        this.tabToClose.SetActive(false);

        // Flow continues only after both the spin and the zoom-and-prize sequence have finished.
        yield return FiberHelper.RunParallel(new []
        {
            wheel.DoTheSpin(),
            WheelZoomAnimation(),
        });

        // Tap-to-close appears only after the prize has been given. The loop then waits one frame
        // at a time until CloseClicked triggers the handler.
        this.tabToClose.SetActive(true);
        bool closeClicked = false;
        closeClickedHandler = () =>
        {
            closeClicked = true;
        };

        while (true)
        {
            if (closeClicked)
                break;

            yield return null;
        }

        this.CloseView();
    }

    private void CloseClicked(UIEvent e)
    {
        if (closeClickedHandler != null) closeClickedHandler();
    }

    /// <summary>
    /// Polls the wheel once per frame. It waits for SpinningDown, waits one more second and zooms
    /// in, then waits for Stopped before it handles the winning item.
    /// </summary>
    private System.Collections.IEnumerator WheelZoomAnimation()
    {
        while (true)
        {
            if (wheel.CurrentState == SpinTheWheelWheel.WheelState.SpinningDown)
                break;

            yield return null;
        }

        yield return FiberHelper.Wait(1f);

        this.wheelZoomAnimator.Play("WheelZoomIn");

        while (true)
        {
            if (wheel.CurrentState == SpinTheWheelWheel.WheelState.Stopped)
                break;

            yield return null;
        }

        SpinTheWheelItem prizeItem = wheel.WinnerItem;
        // Moving the winner's pivot under prizePivot lets it animate independently of the wheel.
        prizeItem.animatingPivot.parent = this.prizePivot;

        this.skin.animationPlayer.Play(this.yeah, false, 0f, true);
        this.skin.animationPlayer.Play(this.idle, true, 0f, false);

        // Both branches start together. After 0.2 s the winning animation begins and the zoom-out
        // plays, and the prize is given only once both are done.
        yield return FiberHelper.RunParallel(new[]
            {
                FiberHelper.RunSerial(new []
                {
                    FiberHelper.Wait(.2f),
                    prizeItem.DoWinningAnimation(),
                }),

                FiberAnimations.TimedEvent(.2f, () => 
                    {
                        this.wheelZoomAnimator.Play("WheelZoomOut");
                    })
            });

        GivePrize(prizeItem.Board, prizeItem.Slot, prizeItem.LevelUpPrize);

    }

    /// <summary>
    /// A non-null board definition takes the board branch. Otherwise the slot's Prize decides what
    /// is granted.
    /// </summary>
    private void GivePrize(BoardDefinition boardDefinition, SpinWheelSlotDefinition slot, int levelUpAmount)
    {
        if (boardDefinition != null)
        {
            Board board = this.game.Director.UserSettings.Boards.GetEntityFromDefinition(boardDefinition);

            // A null entity means the board is not owned yet, so it is created and made the
            // current board.
            if (board == null)
            {
                //this is a new the player doesn't own yet.
                board = this.game.Director.UserSettings.Boards.Create(boardDefinition);
                this.game.Director.UserSettings.Boards.Current = board;
                boardWasGiven = true;

                game.Director.Analytics.LogBoardWon(boardDefinition.Name, boardDefinition.boardType.Name, boardDefinition.boardClass.ToString());

                game.Director.Sounds.openGearLoop.Play();
            }
            else
            {
                // The level is capped at 24. For example, level 22 plus 3 gives 25, which is
                // clamped to 24.
                board.Level += levelUpAmount;

                if (board.Level > 24)
                    board.Level = 24;

                game.Director.Analytics.LogBoardUpgradeWon(boardDefinition.Name, boardDefinition.boardType.Name,
                    boardDefinition.boardClass.ToString(),
                    board.Level);

                // they already have this board so they're being awarded a level instead.
                int upgradeCost = this.spinWheel.Price.CoinPrice<=0?10000:this.spinWheel.Price.CoinPrice;
                // When CoinPrice is 0 or negative, the cost passed is 10000. A price of 500 is
                // passed as 500.
                this.game.GameMenu.OverlayViews.PushView<BoardLevelUpView>().Show(board, upgradeCost);
            }

            // This is set for both a new board and a level-up. Together with boardWasGiven it
            // decides whether this method closes the view.
            boardsWereChanged = true;
        }
        else
        {
            // If no token matches the slot's PrizeData, nothing is granted and tokenWasGiven stays
            // false.
            if (slot.Prize == DailyEventPrize.Token)
            {
                TokenDefinition token = slot.GetTokenFromID(this.game.Director.ConfigurationManager.Config.Tokens, slot.PrizeData);
                if (token != null)
                {
                    this.game.Director.UserSettings.Tokens.IncrementToken(token.ID, slot.CurrentAmount);
                    tokenWasGiven = true;
                }
            }
            else
            {
                ShopItem item = new ShopItem();

                // Each listed prize maps to a shop item type carrying the slot's current amount,
                // and PurchaseSucceded then applies it to the game.
                switch (slot.Prize)
                {
                    case DailyEventPrize.Coins:
                        item.Type = ShopItemType.BuyCoins;
                        item.Amount = slot.CurrentAmount;
                        break;
                    case DailyEventPrize.Bucks:
                        item.Type = ShopItemType.BuyDiamonds;
                        item.Amount = slot.CurrentAmount;
                        break;
                    case DailyEventPrize.FinalBlast:
                        item.Type = ShopItemType.FinalBlast;
                        item.Amount = slot.CurrentAmount;
                        break;
                    case DailyEventPrize.Headstart:
                        item.Type = ShopItemType.Headstart;
                        item.Amount = slot.CurrentAmount;
                        break;
                    case DailyEventPrize.Shield:
                        item.Type = ShopItemType.Shield;
                        item.Amount = slot.CurrentAmount;
                        break;

                }

                item.PurchaseSucceded(this.game);
            }
        }

        // The save runs after every branch, including a token lookup that found nothing.
        this.game.SaveUserSettings();            

        // A board level-up closes this view at once, once the level is raised and saved, and opens
        // BoardLevelUpView instead, so tap-to-close is never reached.
        if (boardsWereChanged && !boardWasGiven)
            this.CloseView();
    }

}
