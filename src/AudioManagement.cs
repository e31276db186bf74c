/*
 * Keeps one audio object alive across scene loads and plays one-shot sound effects through its
 * sound source, while Mute silences everything globally.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManagement : MonoBehaviour
{
    public static AudioManagement instance = null;
    private bool mute = false;
    [SerializeField] private AudioSource musicSource;
    [SerializeField] private AudioSource soundSource;

    public bool Mute
    {
        set
        {
            mute = value;
            // Sets the global listener volume to zero, so muting affects every AudioSource and not
            // just these two.
            AudioListener.volume = mute ? 0 : 1;
        }
        get
        {
            return mute;
        }
    }

    private void Awake()
    {
        if (instance == null) 
        {
            instance = this;
        } 
        else if(instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void PlayOneShot(AudioClip audioClip)
    {
        soundSource.PlayOneShot(audioClip);
    }
}
