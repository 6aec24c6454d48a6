using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    public AudioSource source;

    /// <summary>
    /// Plays the menu track of the character (the menu's own track without one); a track that
    /// already plays goes on.
    /// </summary>
    public void StartMenu(Music music, string characterName)
    {
        AudioClip track = music.GetMenuTrack(characterName);
        if (source.clip == track && source.isPlaying)
        {
            return;
        }
        source.clip = track;
        source.loop = true;
        source.Play();
    }
}
