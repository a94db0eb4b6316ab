/*
 * Plays the given clip once through this object's own AudioSource.
 */
using UnityEngine;

public class AudioControl : MonoBehaviour
{
    public void PlayClip(AudioClip clip)
    {
        GetComponent<AudioSource>().PlayOneShot(clip);
    }
}
