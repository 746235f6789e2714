/*
 * Plays game audio through one AudioSource that lives across scene loads. The first Awake claims
 * the static instance and keeps it alive. Copies from later scene loads pass their clip to that
 * instance and then destroy themselves. playSound either replaces the looping clip or layers a
 * one-shot over it. The on/off choice is stored in PlayerPrefs, and turning sound off deactivates
 * the whole GameObject.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundSingleton : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and kept afterwards; Instance returns null until some SoundSingleton
    /// has woken.
    /// </summary>
    private static SoundSingleton instance;

    public static SoundSingleton Instance
    {
        get
        {
            return instance;
        }
    }

    public AudioSource audio;
    public AudioClip[] audioSources;


    /// <summary>
    /// Searches audioSources in order by clip asset name and returns the first match, or null when
    /// nothing matches.
    /// </summary>
    public AudioClip getAudioClipByName(string filename)
    {
        foreach (AudioClip c in audioSources)
        {
            if (c.name==filename)
            {
                return c;
            }
        }
        return null;
    }
    /// <summary>
    /// Clearing the clip as well as stopping means a copy woken in a later scene sees a different
    /// clip in Awake and restarts music on this instance.
    /// </summary>
    public void stopSound()
    {
        audio.clip = null;
        audio.Stop();
    }

    /// <summary>
    /// Looping sounds replace whatever the single source is playing at volume 0.3 * volum, so
    /// ("New_Background", true, 0.5f) gives 0.15. One-shots overlap the current clip and pass volum
    /// straight through as the PlayOneShot scale. An unknown name plays nothing, and only the first
    /// matching clip is used.
    /// </summary>
    public void playSound(string filename, bool loop = false, float volum = 7)
    {
        foreach (AudioClip c in audioSources)
        {
            if (c.name == filename)
            {
                if (loop)
                {
                    audio.clip = c;
                    audio.loop = true;
                    audio.volume = 0.3f * volum;
                    audio.Play();
                }else
                {
                    audio.PlayOneShot(c, volum);
                }

                break;
            }
        }
    }

    public bool is_soundEnabled()
    {
        // Defaults to 1, so sound counts as on until setSoundEnabled(false) has been stored.
        return PlayerPrefs.GetInt("sound_enabled",1) == 1;
    }

    public void setSoundEnabled(bool state)
    {
        // Stores the choice and also toggles the whole GameObject, so turning sound off
        // deactivates the AudioSource and its music too.
        if (state)
        {
            PlayerPrefs.SetInt("sound_enabled", 1);
            this.gameObject.SetActive(true);
        }else if (state==false)
        {
            PlayerPrefs.SetInt("sound_enabled", 0);
            this.gameObject.SetActive(false);

        }
    }

    void Awake()
    {
        //Check if instance already exists
        if (instance != null && instance != this)
        {
            // Music only restarts when the new scene's copy carries a different clip; with the
            // same clip the surviving instance keeps playing without interruption.
            if (instance.audio.clip != audio.clip)
            {
                instance.audio.clip = audio.clip;
                instance.audio.volume = audio.volume;
                // Re-applies the stored on/off state, which can deactivate the surviving instance
                // before Play is called.
                instance.setSoundEnabled(is_soundEnabled());
                instance.audio.Play();
            }

            Destroy(gameObject);
            return;
        }

        //if not, set instance to this
        instance = this;

        // Keeps the first instance, and whatever it is playing, alive through scene changes.
        DontDestroyOnLoad(gameObject);
    }
}
