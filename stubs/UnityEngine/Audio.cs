// Stand-in for Unity's engine: AudioSource and AudioClip (no sound is played).
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;

        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
