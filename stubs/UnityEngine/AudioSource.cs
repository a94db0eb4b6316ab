// Stand-in for Unity's AudioSource: there is no sound device, so what it plays is logged.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log(name + ": playing");
        }

        public void Pause()
        {
            isPlaying = false;
            Debug.Log(name + ": paused");
        }

        public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + clip?.name);
    }
}
