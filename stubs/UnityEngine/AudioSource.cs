// Stand-in for Unity's AudioSource: there is no sound device, so a played clip is logged.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + clip?.name);
    }
}
