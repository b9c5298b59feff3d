/*
 * Keeps named sounds, each tagged with a group. Awake gives every Sound its own AudioSource on
 * this object; after that, Play and Pause act on one sound by name, and Mute and DisableMute act
 * on all sounds of a group.
 */
using UnityEngine;

[System.Serializable]
public class Sound
{
    public string name;
    public string group;
    public AudioSource source;
}

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    void Awake()
    {
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
        }
    }

    public void Play(string name)
    {
        // Array.Find gives null for an unknown name, so Play or Pause with a name not in sounds
        // throws.
        System.Array.Find(sounds, sound => sound.name == name).source.Play();
    }

    public void Pause(string name)
    {
        System.Array.Find(sounds, sound => sound.name == name).source.Pause();
    }

    public void Mute(string group)
    {
        foreach (Sound s in System.Array.FindAll(sounds, sound => sound.group == group))
        {
            s.source.mute = true;
        }
    }

    public void DisableMute(string group)
    {
        foreach (Sound s in System.Array.FindAll(sounds, sound => sound.group == group))
        {
            s.source.mute = false;
        }
    }
}
