using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sounds that the game plays, from the data, and the looping sounds that play.
/// </summary>
[Serializable]
public class SoundDatabase
{
    private static readonly List<AudioSource> loopingSounds = new List<AudioSource>();

    public SoundDefinition characterMenuRun;
    public SoundDefinition openGearLoop;

    public static IList<AudioSource> LoopingSounds
    {
        get { return loopingSounds.AsReadOnly(); }
    }

    public static void AddLoopingSound(AudioSource source)
    {
        loopingSounds.Add(source);
    }
}
