/*
 * Plays named sound effects and music from the Sounds and Musics arrays and keeps one AudioManager
 * for the whole run. Instance caches the first active AudioManager it finds; Awake destroys any
 * copy that isn't that one and marks the survivor to be kept across loads. Sound effects take
 * SoundManager.SoundVolume when played, while music takes MusicVolume when started and again on
 * every frame in Update.
 */
using UnityEngine;
using DigitalRuby.SoundManagerNamespace;

public class AudioManager : MonoBehaviour
{
    public AudioSource[] Sounds;
    public AudioSource[] Musics;

    private static AudioManager _instance = null;
    public static AudioManager Instance
    {
        get
        {
            // The engine's == treats a destroyed object as null, so once a fresh start destroys
            // the cached copy the next read searches again.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(AudioManager)) as AudioManager;
            }

            return _instance;
        }
        set
        {
            _instance = value;
        }
    }
    private void Awake()
    {
        // One AudioManager lives across scene loads; a copy that a later scene brings is removed.
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }
    void Update()
    {
        // Music already playing follows the volume that the sound toggle sets.
        foreach (AudioSource music in Musics)
        {
            music.volume = SoundManager.MusicVolume;
        }
    }

    public void PlaySound(string soundName)
    {
        // An unknown name gives null here and the next line throws NullReferenceException.
        AudioSource sound = System.Array.Find(Sounds, source => source.name == soundName);
        sound.volume = SoundManager.SoundVolume;
        sound.Play();
    }

    public void PlayMusic(string musicName)
    {
        AudioSource music = System.Array.Find(Musics, source => source.name == musicName);
        music.loop = true;
        music.volume = SoundManager.MusicVolume;
        music.Play();
    }

    public void StopMusic(string musicName)
    {
        System.Array.Find(Musics, source => source.name == musicName).Stop();
    }
}
