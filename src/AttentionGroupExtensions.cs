/*
 * Finds the first AttentionGroup in a list whose ID equals the given one, else null.
 */
using System.Collections.Generic;

public static class AttentionGroupExtensions
{
    public static AttentionGroup GetFromID(this List<AttentionGroup> items, string id)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].ID == id) return items[i];
        }
        return null;
    }
}
