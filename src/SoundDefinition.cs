/*
 * Serializable sound description with a main clip, optional weighted alternatives, a cooldown and
 * a priority. Play returns null when sounds are disabled, when no clip is chosen, during cooldown,
 * or when the pool has no source to give. Otherwise it configures and starts either a source from
 * AudioPool, at this definition's priority, or a new GameObject that is destroyed after the clip's
 * length unless it loops. Every looping source is registered with SoundDatabase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SoundDefinition
{
    private const int MAX_POOL = 3;
    private static List<AudioSource> pool = new List<AudioSource>();

    public Sound.SoundData sound;

    public List<Sound.SoundData> Additional = new List<Sound.SoundData>();

    public bool pooled = true;

    public float cooldownTime;

    /// <summary>
    /// Earliest Time.timeSinceLevelLoad at which this definition may play again; kept per instance.
    /// </summary>
    private float nextCooldown = 0;

    public int priority = 0;

    private Sound.SoundData FindSound()
    {
        // With no alternatives the main entry is returned without drawing a random number.
        if (Additional == null || Additional.Count == 0)
        {
            return sound;
        }
        // The main entry's weight is part of the total. With main 1 and alternatives 1 and 2,
        // total is 4: a draw of 0.5 picks main, 1.5 the first alternative and 3 the second.
        float total = sound.Probability;
        for (int i = 0; i < Additional.Count; i++)
        {
            Sound.SoundData additionalSound = Additional[i];
            total += additionalSound.Probability;
        }
        float random = UnityEngine.Random.value * total;
        if (random < sound.Probability)
        {
            return sound;
        }
        float sum = sound.Probability;
        for (int i = 0; i < Additional.Count; i++)
        {
            Sound.SoundData additionalSound = Additional[i];
            if (random >= sum && random < sum + additionalSound.Probability)
            {
                return additionalSound;
            }
            else
            {
                sum += additionalSound.Probability;
            }
        }
        // Covers a draw that lands exactly on the total.
        return Additional[Additional.Count - 1];
    }

    public AudioSource Play()
    {
        return Play(1f, false);
    }

    public AudioSource Play(bool forceLoop)
    {
        return Play(1f, forceLoop);
    }

    public AudioSource Play(float pitch, bool forceLoop)
    {
        if (!GameDirector.StaticUserSettings.Settings.SoundsEnabled)
        {
            return null;
        }
        Sound.SoundData soundData = FindSound();
        if (soundData == null)
        {
            return null;
        }
        if (soundData.Clip == null)
        {
            return null;
        }

        // A cooldownTime of 0 or less disables the check entirely.
        if (cooldownTime > 0)
        {
            float cooldown = nextCooldown - Time.timeSinceLevelLoad;
            // Blocks for as long as any cooldown remains.
            if (cooldown > 0)
            {
                return null;
            }

            // Played at 10.0 with cooldownTime 0.5, further calls return null until 10.5. The time
            // is set before a source is obtained, so a call that then gets no pooled source still
            // starts the cooldown.
            nextCooldown = Time.timeSinceLevelLoad + cooldownTime;
        }

        AudioSource source = null;
        if (pooled)
        {
            // May return null when every pooled source is busy at a higher priority.
            source = AudioPool.GetAudioSource(priority);
        }
        else
        {
            GameObject soundObject = new GameObject();
            source = soundObject.AddComponent<AudioSource>();
        }

       // forceLoop turns looping on even for a clip not marked Loop.
       if (source != null)
        {
            source.clip = soundData.Clip;
            source.volume = soundData.Volume;
            source.pitch = pitch;
            source.loop = soundData.Loop || forceLoop;
            source.Play();
            if (source.loop)
            {
                SoundDatabase.AddLoopingSound(source);
            }
        }

        if (!pooled && !source.loop)
        {
            // pooled sounds don't get destroyed
            GameObject.Destroy(source.gameObject, soundData.Clip.length);
        }

        return source;
    }
}
