// Stand-in for the Unity engine: AudioClip and AudioSource. No sound is made; the source keeps its play state.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;

        public AudioSource()
        {
        }

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        /// <summary>True from Play (or UnPause) until Stop or Pause.</summary>
        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void UnPause() { playing = true; }
    }
}
