/*
 * Keeps one audio player alive across scenes. The first instance claims the static instance and
 * survives scene loads, and later copies destroy their own object. Awake gives each Sound entry
 * its own AudioSource, copying clip, volume, pitch and loop, then starts MainTheme. Play and
 * PlayInstance look a sound up by m_name and play it only while the static SoundIsOnOFF flag is
 * set, a flag other scripts also read.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;
public class AudioManager : MonoBehaviour
{
    public static bool MusicIsOnOFF = true,SoundIsOnOFF = true,VibrationIsOn = true;
    public Sound[] sounds;
    public bool mute = false;
     bool hasBeenMuted;
    public static AudioManager instance;
    void Awake()
    {
        Application.targetFrameRate = 60;//how much FPS  you want

        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // The return skips the source setup, so a duplicate never adds AudioSources or
            // restarts MainTheme.
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        foreach(Sound i in sounds)
        {
            i.source = gameObject.AddComponent<AudioSource>();
            i.source.clip = i.clip;
            i.source.volume = i.volume;
            i.source.pitch = i.pitch;
            i.source.loop = i.loop;
        }


        instance.Play("MainTheme");
        
    }
    public void Play(string name)
    {
        // Array.Find returns the first entry with this name, or null; with duplicate names only
        // the first is ever played.
        Sound s = Array.Find(sounds, (Sound sound) => { return sound.m_name == name; });//predicate means expression return true or false

        if (s == null)
        {
            Debug.Log("Sound: " + name + " not found!");
            return;
        }
        if (SoundIsOnOFF)
        {
            s.source.Play();
        }
    
      
    }
    public void PlayInstance(string name,Vector3 clipPosition)
    {
        Sound s = Array.Find(sounds, (Sound sound) => { return sound.m_name == name; });//predicate means expression return true or false

        if (s == null)
        {
            Debug.Log("Sound: " + name + " not found!");
            return;
        }
        if (SoundIsOnOFF)
        {
            // PlayClipAtPoint plays only the clip on a temporary source at the position, so the
            // entry's volume, pitch and loop are not passed on.
            AudioSource.PlayClipAtPoint(s.clip, clipPosition);
        }
    }
    public void MuteUnmuteSomethng(string name)
    {
        Sound s = Array.Find(sounds, (Sound sound) => { return sound.m_name == name; });//predicate means expression return true or false

        if (s == null)
        {
            Debug.Log("Sound: " + name + " not found!");
            return;
        }
        // Flips the entry's own source, so two calls restore the old state; SoundIsOnOFF is not
        // checked here.
        s.source.mute=!s.source.mute;
       
    }
}
[System.Serializable]
public class Sound
{
    public string m_name;
    public AudioClip clip;
    public bool loop;
    [HideInInspector]
    public AudioSource source;
    [Range(0f,1f)]public float volume;
    [Range(.1f,3f)]public float pitch;


}
