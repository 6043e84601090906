// Stand-in for Unity's engine: AudioSource (no sound is played).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public void Play()
        {
        }
    }
}
