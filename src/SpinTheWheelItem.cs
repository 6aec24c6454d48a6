/*
 * Shows one wheel slot, either as a prize icon or as an instantiated board model, and plays its
 * reveal when that slot wins. UpdateUI stores the board and slot, fills the labels and rolls any
 * level-up amount. It also collapses the description and stops the board spin, and
 * DoWinningAnimation later moves, scales and reveals those pieces.
 */
using System.Collections;

public class SpinTheWheelItem : UnityEngine.MonoBehaviour
{
	public DailyEventPrizeMenu prize;
	public UnityEngine.Transform boardLocation;
	public UnityEngine.AnimationCurve movementCurve;
	public UnityEngine.AnimationCurve scaleCurve;
	public UnityEngine.Animation boardAnimator;
	public UnityEngine.Transform descriptionPivot;
	public UnityEngine.AnimationCurve descriptionScaleCurve;
	public UILabel descriptionLabel;

	BoardDefinition board;
	SpinWheelSlotDefinition slot;
	
	public BoardDefinition Board {
		get {
			return board;
		}
	}

	public SpinWheelSlotDefinition Slot {
		get {
			return slot;
		}
	}

	public UnityEngine.Transform animatingPivot;

	public Rotator boardRotator;

	public UnityEngine.GameObject levelUpPivot;
	public UILabel levelLabel;
	public int LevelUpPrize;

	private TokenDefinition GetTokenFromID(Game game, string id)
	{
		// Linear scan that returns the first token whose ID equals id, or null when none does.
		for (int i = 0; i < game.Director.ConfigurationManager.Config.Tokens.Count; ++i) {
			TokenDefinition td = game.Director.ConfigurationManager.Config.Tokens[i];
			if (td.ID == id) {
				return td;
			}
		}

		return null;
	}
	
	public void UpdateUI(Game game, BoardDefinition board, SpinWheelSlotDefinition slot, SpinWheelDefinition spinWheel)
	{
		this.board = board;
		this.slot = slot;

		prize.gameObject.SetActive(board == null);
		boardLocation.gameObject.SetActive(board != null);

		if (board == null) {
			string token = null;
			string tokenName = null;
			// Only token prizes look up an icon and a name; if the ID isn't found, both stay null.
			if (slot.Prize == DailyEventPrize.Token) {
				TokenDefinition td = GetTokenFromID(game, slot.PrizeData);
				if (td != null) {
					token = td.Icon;
					tokenName = game.Director.UserSettings.Tokens.GetTokenEntityName(td);
				}
				
			}


			prize.UpdateUI(slot.Prize, slot.CurrentAmount, token, tokenName, false);
			descriptionLabel.text = slot.GetPrizeDesription(game.Director.ConfigurationManager.Config.Tokens, 
			                                                game.Director.UserSettings.Tokens);
			levelUpPivot.SetActive(false);
		}
		else {
			UpdateVisualBoard(board);
			Board boardEntity = game.Director.UserSettings.Boards.GetEntityFromDefinition(board);
			// Integer Random.Range excludes its upper bound, so the +1 makes MaxLevelsToGive
			// reachable; with min 1 and max 3 the roll is 1, 2 or 3.
			LevelUpPrize = boardEntity != null ? UnityEngine.Random.Range(spinWheel.MinLevelsToGive, spinWheel.MaxLevelsToGive + 1) : 0;
			levelUpPivot.SetActive(LevelUpPrize > 0);
			if(LevelUpPrize > 0)
			{
				levelLabel.text = string.Format("+{0}", LevelUpPrize);
			}
			else
			{
				descriptionLabel.text = board.Name;
			}
		}

		// The description is collapsed and the spin stopped here so that DoWinningAnimation can
		// scale the description in and restart the spin.
		descriptionPivot.localScale = UnityEngine.Vector3.zero;
		boardRotator.enabled = false;
	}

	private UnityEngine.GameObject boardObject = null;
	private void UpdateVisualBoard(BoardDefinition boardDefinition)
	{
		if (boardObject != null) {
			Destroy(boardObject);
		}
		
		boardObject = (UnityEngine.GameObject)Instantiate(boardDefinition.prefab);
		boardObject.transform.parent = boardLocation;
		boardObject.transform.localScale = UnityEngine.Vector3.one;
		boardObject.transform.localPosition = UnityEngine.Vector3.zero;
		boardObject.transform.localRotation = UnityEngine.Quaternion.identity;
		NGUITools.SetLayer(boardObject, gameObject.layer);
	}

	public IEnumerator DoWinningAnimation()
	{
		// The pivot is pushed 2 units along negative z before the arguments below are evaluated,
		// so the move starts from that shifted position and ends at the local origin.
		UnityEngine.Vector3 pos = animatingPivot.localPosition;
		pos.z += -2;
		animatingPivot.localPosition = pos;

		// Four tracks run together: a 0.8 s move, a 0.8 s scale-up from zero to the pivot's
		// current scale, the board clip at 0.7 s, and after 0.25 s a 0.4 s drop of the level-up
		// badge by 0.5 units.
		yield return FiberHelper.RunParallel(
			FiberAnimations.MoveLocalTransform(animatingPivot, animatingPivot.localPosition, UnityEngine.Vector3.zero, movementCurve, 0.8f),
			FiberAnimations.ScaleTransform(animatingPivot, UnityEngine.Vector3.zero, animatingPivot.localScale, scaleCurve, 0.8f),
			FiberAnimations.TimedEvent(0.7f, () => 
			{
			    if (board != null)
			    {
				    // Any class other than Board plays the scooter clip.
				    boardAnimator.Play(board.boardClass != BoardDefinition.BoardClass.Board ? "SpinTheWheelItemScooterAnim" : "SpinTheWheelItemBoardAnim");
			    }
            }),
			FiberHelper.RunSerial(FiberHelper.Wait(0.25f), FiberAnimations.MoveLocalTransform(levelUpPivot.transform, levelUpPivot.transform.localPosition,
			                                                             levelUpPivot.transform.localPosition + new UnityEngine.Vector3(0, -0.5f, 0), 
			                                                             UnityEngine.AnimationCurve.EaseInOut(0,0,1,1), 0.4f)
			                     )
		);
		yield return FiberAnimations.ScaleTransform(descriptionPivot, UnityEngine.Vector3.zero, UnityEngine.Vector3.one, descriptionScaleCurve, 0.2f);

		if (board != null) {
			boardRotator.enabled = true;
			boardRotator.xDegreesPerSecond = 0;
			// Scooters spin about y, boards of class Board about z, and any other class stays
			// still.
			boardRotator.yDegreesPerSecond = board.boardClass == BoardDefinition.BoardClass.Scooter ? 60 : 0;
			boardRotator.zDegreesPerSecond = board.boardClass != BoardDefinition.BoardClass.Board ? 0 : 60;
		}
	}

	public bool IsPrizeANewBoard
	{
		get
		{
			// True whenever a board is shown and no levels were rolled, which includes a board the
			// player has no entity for.
			return Board != null && LevelUpPrize == 0;
		}
	}
}
