using UnityEngine;

/// <summary>
/// One outfit in the outfits dialog; a click chooses it.
/// </summary>
public class OutfitsViewItem : MonoBehaviour
{
    public UILabel nameLabel;
    public GameObject wornMark;

    private OutfitsView view;

    public Outfit Outfit { get; private set; }

    public void Initialize(OutfitsView view, Outfit outfit, bool worn)
    {
        this.view = view;
        Outfit = outfit;
        nameLabel.text = outfit.Name;
        wornMark.SetActive(worn);
    }

    private void ItemClicked(UIEvent e)
    {
        view.Close(this);
    }
}
