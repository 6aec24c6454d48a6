/*
 * Picks one entry from Sounds by weighted random choice and plays it on a newly created GameObject
 * at the given pitch. Non-looping objects are destroyed after the clip's length. A null or empty
 * list returns null. When sounds are disabled in user settings, the source is still created and
 * returned but not started.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Sound : MonoBehaviour
{
    [Serializable]
    public class SoundData
    {
        [SerializeField]
        public AudioClip Clip;

        [SerializeField]
        public bool Loop;

        [SerializeField]
        public float Volume = 1;

        [SerializeField]
        public float Probability = 1;  //probability of this sound over other sounds, ignore if just a single sound
    }

    public List<SoundData> Sounds = new List<SoundData>();

    private SoundData FindSound()
    {
        if (Sounds == null)
        {
            return null;
        }
        if (Sounds.Count == 0)
        {
            return null;
        }
        float total = 0;
        foreach (SoundData soundData in Sounds)
        {
            total += soundData.Probability;
        }
        // With probabilities 1 and 3, total is 4: a draw of 0.5 picks the first entry and a draw
        // of 2 picks the second.
        float random = UnityEngine.Random.value * total;
        float sum = 0;
        foreach (SoundData soundData in Sounds)
        {
            if (random >= sum && random < sum + soundData.Probability)
            {
                return soundData;
            }
            sum += soundData.Probability;
        }
        // Covers a draw that lands exactly on the total, which the half-open ranges above do not
        // match.
        return Sounds[Sounds.Count - 1];
    }

    public AudioSource Play()
    {
        return Play(1f);
    }

    public AudioSource Play(float pitch)
    {
        SoundData soundData = FindSound();
        if (soundData == null)
        {
            return null;
        }

        GameObject soundObject = new GameObject();
        AudioSource source = soundObject.AddComponent<AudioSource>();
        source.clip = soundData.Clip;
        source.volume = soundData.Volume;
        source.pitch = pitch;
        source.loop = soundData.Loop;
        if (GameDirector.StaticUserSettings.Settings.SoundsEnabled)
        {
            source.Play();
        }

        if (!soundData.Loop)
        {
            // The object is removed even if playback never started; looping sources are left for
            // the caller.
            Destroy(soundObject, soundData.Clip.length);
        }
        return source;
    }
}
