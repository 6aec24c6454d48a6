using UnityEngine;

/// <summary>
/// Shows a prize: its amount and its name, or the token's icon and name.
/// </summary>
public class DailyEventPrizeMenu : MonoBehaviour
{
    public UILabel amountLabel;
    public UILabel nameLabel;
    public UILabel iconLabel;
    public GameObject claimedMark;

    public void UpdateUI(DailyEventPrize prize, int amount, string icon, string name, bool claimed)
    {
        amountLabel.text = Language.FormatNumber(amount);
        nameLabel.text = name ?? prize.ToString();
        iconLabel.text = icon;
        claimedMark.SetActive(claimed);
    }
}
