/*
 * Finds a skin's animation by name in the Animations data, which is read on the first lookup and
 * kept for later ones.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The skins' animations, from the data.
/// </summary>
public static class AnimationDatabase
{
    [Serializable]
    public class AnimationEntry
    {
        public string Name;
        public bool Loop;
        public float Length;
    }

    private static List<AnimationEntry> entries;

    public static AnimationEntry Get(string name)
    {
        if (entries == null)
        {
            entries = Game.LoadData<List<AnimationEntry>>("Animations");
        }
        // Gives null when no entry has the name; if names repeat, the first entry wins.
        return entries.Find(entry => entry.Name == name);
    }
}
