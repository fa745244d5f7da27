using UnityEngine;

/// <summary>
/// The sound player: the menu music and the click sound.
/// </summary>
public class RPlayer : MonoBehaviour
{
    public static RPlayer Instance;
    public AudioSource music, sound;
    public AudioClip click;

    void Awake()
    {
        Instance = this;
    }

    public void PlayClip1()
    {
        sound.PlayOneShot(click);
    }

    public void PlayMusic()
    {
        if (!music.isPlaying)
            music.Play();
    }

    public void StopMusic()
    {
        music.Stop();
    }
}
