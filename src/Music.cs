using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu tracks: the first is the menu's own, the others are named after the character they
/// belong to.
/// </summary>
public class Music : MonoBehaviour
{
    public List<AudioClip> menuTracks = new List<AudioClip>();

    public AudioClip GetMenuTrack(string characterName)
    {
        return menuTracks.Find(track => track.name == characterName) ?? menuTracks[0];
    }
}
