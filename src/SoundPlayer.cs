/*
 * Plays one-shot clips through a single static AudioSource owner, with a mute flag saved in
 * PlayerPrefs. The last SoundPlayer to run Awake becomes the instance that PlaySound and Mute use.
 */
using UnityEngine;

[System.Serializable]
public class SoundData
{
    public AudioClip clip;
    [Range(0, 1)]
    public float volumn;
}

public class SoundPlayer : MonoBehaviour
{
    private const string MUTE_KEY = "_SOUND_PLAYER_MUTE";

    private static SoundPlayer _instance;

    private AudioSource _audio;

    public static bool Mute
    {

        get
        {
            // An absent key or any read error counts as not muted.
            if (PlayerPrefs.HasKey(MUTE_KEY))
            {
                try
                {
                    return PlayerPrefs.GetInt(MUTE_KEY) != 0;
                }
                catch
                {

                }
            }

            return false;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt(MUTE_KEY, 1);
            }
            else
            {
                PlayerPrefs.SetInt(MUTE_KEY, 0);
            }

            // When there is no instance yet, only the saved value changes.
            if (_instance != null)
            {
                _instance._audio.mute = value;
            }
        }
    }

    private void Awake()
    {
        _instance = this;
        _audio = GetComponent<AudioSource>();
        if (_audio == null)
        {
            _audio = gameObject.AddComponent<AudioSource>();
        }
        _audio.mute = Mute;
    }

    public static void PlaySound(SoundData sound)
    {
        // Does nothing for a null entry, a missing clip or a missing instance; volumn scales the
        // source volume.
        if (sound != null && sound.clip != null && _instance != null)
        {
            _instance._audio.PlayOneShot(sound.clip, sound.volumn);
        }
    }
}
