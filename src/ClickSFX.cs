/*
 * Routes a clip to the persistent AudioManagement singleton's sound source.
 */
using UnityEngine;

public class ClickSFX : MonoBehaviour
{
    public void PlaySound(AudioClip audioClip)
    {
        AudioManagement.instance.PlayOneShot(audioClip);
    }
}
