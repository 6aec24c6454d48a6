/*
 * Builds one item per outfit from a hidden template, marking the outfit the character wears. An
 * item click or the close click goes through Close, which calls back once and sets Finished so
 * that GameMenu removes the overlay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists a character's outfits, marking the one it wears, and calls back with the one clicked, or
/// with null when closed.
/// </summary>
public class OutfitsView : View, IGameView
{
    public UILabel titleLabel;
    public Transform list;
    public OutfitsViewItem itemPrefab;

    private readonly List<OutfitsViewItem> items = new List<OutfitsViewItem>();
    private Action<OutfitsViewItem> callback;
    private bool finished;

    public void Initialize(GameMenu gameMenu)
    {
        // Hides the template so that it never shows in the list. Its clones are activated one by
        // one.
        itemPrefab.gameObject.SetActive(false);
    }

    public bool Finished
    {
        get { return finished; }
    }

    public void DoDialog(Character character, CharacterDefinition definition, Action<OutfitsViewItem> callback)
    {
        this.callback = callback;
        finished = false;
        titleLabel.text = definition.Name;
        // Items from an earlier dialog are destroyed before the list is rebuilt.
        foreach (OutfitsViewItem item in items)
        {
            Destroy(item.gameObject);
        }
        items.Clear();
        foreach (Outfit outfit in definition.Outfits)
        {
            OutfitsViewItem item = (OutfitsViewItem)Instantiate(itemPrefab);
            item.transform.parent = list;
            item.gameObject.SetActive(true);
            // With a null character, no outfit is marked as worn.
            item.Initialize(this, outfit, character != null && character.CurrentOutfit == outfit.ID);
            items.Add(item);
        }
    }

    public void Close(OutfitsViewItem chosen)
    {
        // Further clicks after the first do nothing until DoDialog resets the finished flag.
        if (finished)
        {
            return;
        }
        finished = true;
        callback(chosen);
    }

    private void CloseClicked(UIEvent e)
    {
        Close(null);
    }
}
