public class TournamentEndedTotalRewards : UnityEngine.MonoBehaviour
{
	public UILabel bucksLabel;
	public UILabel coinsLabel;

	public UnityEngine.GameObject bucksPivot;
	public UnityEngine.GameObject coinsPivot;
	public UnityEngine.Transform centerPosition;
	
	/// <summary>
	/// Updates the UI.
	/// </summary>
	/// <param name="totalCoins">Total coins.</param>
	/// <param name="totalBucks">Total bucks.</param>
	public void UpdateUI(int totalCoins, int totalBucks)
	{
		// A pivot is hidden when its total is zero or negative, and its label is then left
		// unchanged.
		bool bucksAvailable = totalBucks > 0;
		bucksPivot.SetActive(bucksAvailable);
		if (bucksAvailable)
		{
			bucksLabel.text = totalBucks.FormatNumber();
		}
		
		bool coinsAvailable = totalCoins > 0;
		coinsPivot.SetActive(coinsAvailable);
		if (coinsAvailable)
		{
			coinsLabel.text = totalCoins.FormatNumber();
		}

		//If only one is there move it to the center
		if (coinsAvailable && !bucksAvailable)
		{
			coinsPivot.transform.localPosition = centerPosition.localPosition;
		}
		else if (bucksAvailable && !coinsAvailable)
		{
			bucksPivot.transform.localPosition = centerPosition.localPosition;
		}
	}
}
