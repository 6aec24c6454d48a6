using System;
using UnityEngine;

/// <summary>
/// A friend in a list of friends: the name, and whether the friend is selected. A click toggles the
/// selection.
/// </summary>
public class AskForLivesCell : MonoBehaviour
{
    public UILabel nameLabel;
    public GameObject selectedCheck;
    public UIContainer container;

    private bool selected;

    public event Action<AskForLivesCell> SelectedChanged;

    public FacebookUser FacebookUser { get; private set; }

    public bool Selected
    {
        get { return selected; }
        set
        {
            selected = value;
            selectedCheck.SetActive(value);
            if (SelectedChanged != null)
            {
                SelectedChanged(this);
            }
        }
    }

    public void Initialize(FacebookUser facebookUser)
    {
        FacebookUser = facebookUser;
        nameLabel.text = facebookUser.Name;
    }

    private void Clicked(UIEvent e)
    {
        Selected = !Selected;
    }
}
