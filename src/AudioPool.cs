/*
 * Keeps a static list of AudioSources, all parented under one "_SoundManager" object, and hands
 * them out by priority. InitializePool must run before GetAudioSource, which reads sounds[0].
 * GetAudioSource returns the first idle source. If every source is playing, it takes the
 * lowest-priority one when that priority is below the request. Otherwise it takes the source
 * furthest through its clip among those whose priority does not exceed the request, and returns
 * null if there is none. Each entry it hands out is stamped with the caller's priority.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioPool : MonoBehaviour
{
    private class SoundEntry
    {
        public AudioSource audioSource;
        public int priority;
        /// <summary>
        /// Fraction of the clip already played, for example 1.5 s into a 3 s clip gives 0.5; 0 when
        /// no clip is assigned.
        /// </summary>
        public float Age {
            get {
                return (audioSource.clip != null ? audioSource.time / audioSource.clip.length : 0);
            }
        }
    }

    private static List<SoundEntry> sounds = new List<SoundEntry>();

    /// <summary>
    /// Each call adds maxSounds more sources under a new parent object rather than replacing the
    /// existing ones.
    /// </summary>
    public static void InitializePool(int maxSounds)
    {
        GameObject soundManager = new GameObject("_SoundManager");

        for (int i = 0; i < maxSounds; i++)
        {
            GameObject go = new GameObject("sound");
            AudioSource audioSource = go.AddComponent<AudioSource>();
            audioSource.playOnAwake = false;
            go.transform.parent = soundManager.transform;
            sounds.Add(new SoundEntry
            {
                audioSource = audioSource
            });
        }
    }

    private static SoundEntry MarkSound(SoundEntry sound, int priority)
    {
        sound.priority = priority;
        return sound;
    }

    public static AudioSource GetAudioSource(int priority)
    {
        SoundEntry oldestSound = null;
        SoundEntry lowestPrioritySound = sounds[0];
        for (int i = 0; i < sounds.Count; i++)
        {
            SoundEntry sound = sounds[i];
            if (!sound.audioSource.isPlaying)
            {
                return MarkSound(sound, priority).audioSource;
            }
            
            // The <= makes a later entry win ties, so among equal lowest priorities the last one
            // scanned is chosen.
            if (sound.priority <= lowestPrioritySound.priority)
            {
                lowestPrioritySound = sound;
            }

            if (priority >= sound.priority)
            {
                if (oldestSound == null || sound.Age > oldestSound.Age)
                {
                    oldestSound = sound;
                }
            }
        }

        // Strictly lower: with playing priorities 3, 5 and 7, a request of 5 takes the 3, while a
        // request of 3 falls through to the oldest-sound rule.
        if (lowestPrioritySound.priority < priority)
        {
            return MarkSound(lowestPrioritySound, priority).audioSource;
        }
        
        if (oldestSound != null)
        {
            return MarkSound(oldestSound, priority).audioSource;
        }

        // Reached when every source is playing at a priority higher than the request, for example
        // a request of 2 against priorities 3 and 5.
        return null;
    }
}
