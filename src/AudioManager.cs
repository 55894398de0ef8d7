using UnityEngine;

/// <summary>
/// Plays the game's sounds by name from the AudioSources set in the scene.
/// </summary>
public class AudioManager : MonoBehaviour
{
    [Header("Sounds, found by their object's name")]
    public AudioSource[] Sounds;

    public void PlaySound(string Name)
    {
        AudioSource Sound = FindSound(Name);
        if (Sound)
        {
            Sound.Play();
        }
    }

    public void PlayWithDelay(string Name, float Delay)
    {
        AudioSource Sound = FindSound(Name);
        if (Sound)
        {
            Sound.PlayDelayed(Delay);
        }
    }

    /// <summary>
    /// Plays the sound from Time seconds into it.
    /// </summary>
    public void PlayFromTime(string Name, float Time)
    {
        AudioSource Sound = FindSound(Name);
        if (Sound)
        {
            Sound.time = Time;
            Sound.Play();
        }
    }

    /// <summary>
    /// The sound of that name; a name not held logs a warning and gives none.
    /// </summary>
    AudioSource FindSound(string Name)
    {
        foreach (AudioSource Sound in Sounds)
        {
            if (Sound.name == Name)
            {
                return Sound;
            }
        }
        Debug.LogWarning("AudioManager has no sound named " + Name);
        return null;
    }
}
