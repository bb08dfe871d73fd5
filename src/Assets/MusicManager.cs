/*
 * Keeps one persistent music player across scenes and picks its clip from the active scene's name.
 * The first instance survives scene loads and re-runs scene clip selection on every sceneLoaded
 * event. Later copies destroy themselves. The static isMusicPlaying flag is shared by ToggleMusic,
 * OffMusic and PlayMusic, and it gates all playback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;
    public AudioClip startMusicClip;
    public AudioClip gameMusicClip;
    public AudioClip gameoverMusicClip;
    public AudioClip endMusicClip;
    /// <summary>
    /// Static, so the on/off choice outlives scene loads and any instance. It starts true, so music
    /// plays on first launch.
    /// </summary>
    public static bool isMusicPlaying = true;

    private AudioSource audioSource;

    void Start()
    {
        PlayMusicForCurrentScene();
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            // Subscribed only by the surviving instance, so each scene load triggers exactly one
            // clip selection.
            SceneManager.sceneLoaded += (scene, mode) => PlayMusicForCurrentScene();
            audioSource = GetComponent<AudioSource>();
            if (audioSource == null)
            {
                audioSource = gameObject.AddComponent<AudioSource>();
                // Looping is set only on a newly added source. An AudioSource already on the
                // object keeps its Inspector settings.
                audioSource.loop = true;
            }
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void PlayMusicForCurrentScene()
    {
        Scene currentScene = SceneManager.GetActiveScene();
        AudioClip selectedClip = null;

        // Scene names outside these four leave selectedClip null, so whatever is already playing
        // carries on untouched.
        switch (currentScene.name)
        {
            case "Start":
                selectedClip = startMusicClip;
                break;
            case "Game":
                selectedClip = gameMusicClip;
                break;
            case "GameOver":
                selectedClip = gameoverMusicClip;
                break;
            case "End":
                selectedClip = endMusicClip;
                break;
        }

        if (selectedClip != null)
        {
            PlayMusic(selectedClip);
        }
    }

    public static void ToggleMusic()
    {
        // With no instance yet, the flag itself is not flipped either.
        if (instance == null) return;

        isMusicPlaying = !isMusicPlaying;

        // Turning on replays the current scene's clip. Turning off stops the source but keeps its
        // clip assigned.
        if (isMusicPlaying && !instance.audioSource.isPlaying)
        {
            instance.PlayMusicForCurrentScene();
        }
        else if (!isMusicPlaying && instance.audioSource.isPlaying)
        {
            instance.audioSource.Stop();
        }
    }

    /// <summary>
    /// Decides from what the source is doing rather than from the flag. A stopped source is
    /// restarted, and the flag is set true even when there is no clip to play.
    /// </summary>
    public void OffMusic()
    {
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
            isMusicPlaying = false;
        }
        else
        {
            if (audioSource.clip != null)
            {
                audioSource.Play();
            }
            isMusicPlaying = true;
        }
    }

    public void PlayMusic(AudioClip clip)
    {
        if (isMusicPlaying)
        {
            // A different clip is swapped in and started. The same clip is only resumed if
            // stopped, so repeat calls, such as from Start and a scene load, or two scenes sharing
            // a clip, do not restart it.
            if (audioSource.clip != clip)
            {
                audioSource.clip = clip;
                audioSource.Play();
            }
            else if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }
        }
    }
}
