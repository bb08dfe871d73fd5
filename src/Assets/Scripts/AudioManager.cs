/*
 * Holds the sound-effect clips set in the Inspector and plays any of them through one serialized
 * AudioSource. Other scripts reach it through the AudioManager tag.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [SerializeField] AudioSource SFXSource;
    public AudioClip background;
    public AudioClip jump;
    public AudioClip coin;
    public AudioClip champi;
    public AudioClip bigcoin;
    public AudioClip flag;
    public AudioClip goomba;
    public AudioClip portal;

// SFX
    public void PlaySFX(AudioClip clip)
    {
        // PlayOneShot layers each effect over any still sounding instead of replacing the source's
        // clip.
        SFXSource.PlayOneShot(clip);
    }
}
