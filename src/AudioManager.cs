/*
 * Creates one AudioSource per configured Sound at Start, copying its clip, loop and volume, then
 * starts the track named background. Sounds are played or stopped by name: every entry with that
 * name is affected, and an unknown name does nothing.
 */
using UnityEngine.Audio;
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    public Sound[] sounds;

    void Start()
    {
        foreach(Sound sound in sounds)
        {
            sound.source = gameObject.AddComponent<AudioSource>();
            sound.source.clip = sound.clip;
            sound.source.loop = sound.loop;
            sound.source.volume = sound.volume;
        }
        PlaySound("background");
    }

    public void PlaySound (string name)
    {
        foreach (Sound sound in sounds)
        {
            if (sound.name == name)
            {
                sound.source.Play();
            }
        }
    }

    public void StopSound(string name)
    {
        foreach (Sound sound in sounds)
        {
            if (sound.name == name)
            {
                sound.source.Stop();
            }
        }
    }

    /// <summary>
    /// Stops every source rather than changing any volume.
    /// </summary>
    public void muteAllSounds()
    {
        foreach (Sound sound in sounds)
        {
            sound.source.Stop();
        }
    }
}
