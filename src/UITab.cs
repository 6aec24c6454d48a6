/*
 * Runs a tab strip by finding UITabButton children, inactive ones included, and routing each one's
 * UIButtonSimple click back here by method name, with the button as payload. A click becomes an
 * index, and setting TabIndex raises TabIndexChanged and toggles the on and off objects of every
 * button.
 */
using System;
using UnityEngine;

public class UITab : MonoBehaviour
{
    private UITabButton[] buttons;
    private int tabIndex;
    public event Action<int> TabIndexChanged;

    // Use this for initialization
    private void Awake()
    {
	    UpdateUI();
    }

    private void CheckButtons()
    {
        // Buttons are gathered only once, so buttons added later are never bound.
        if (buttons != null) return;
        buttons = GetComponentsInChildren<UITabButton>(true);
        for(int i = 0; i < buttons.Length; i++)
        {
            BindButton(buttons[i]);
        }
    }

    private void BindButton(UITabButton tabButton)
    {
        UIButtonSimple button = tabButton.GetComponent<UIButtonSimple>();
        button.receiver = gameObject;
        button.methodName = "TabButtonClicked";
        button.payload = tabButton;
    }

    private void TabButtonClicked(UIEvent e)
    {
        TabIndex = FindIndex(e.payload as UITabButton);
    }

    private int FindIndex(UITabButton button)
    {
        CheckButtons();
        for(int i = 0; i < buttons.Length; i++)
        {
            // A button that is not found gives -1, which leaves every tab showing its off object.
            if (buttons[i].GetInstanceID() == button.GetInstanceID()) return i;
        }
        return -1;
    }
    
    public int TabIndex
    {
        get
        {
            return tabIndex;
        }
        set
        {
            // Re-selecting the current tab raises no event, and the first draw from Awake shows
            // tab 0 without raising one.
            if (tabIndex == value) return;
            tabIndex = value;
            if (TabIndexChanged != null) TabIndexChanged(tabIndex);
            UpdateUI();
        }
    }

    private void UpdateUI()
    {
        CheckButtons();
        for(int i = 0; i < buttons.Length; i++)
        {
            if(buttons[i].on != null) buttons[i].on.SetActive(i == tabIndex);
            if(buttons[i].off != null) buttons[i].off.SetActive(i != tabIndex);
        }
    }
}
