/*
 * Inspector settings for one named clip, plus the AudioSource that AudioManager creates for it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Sound
{ 
    public string name;
    public AudioClip clip;

    public float volume;
    public bool loop;

    public AudioSource source;
}
