// Stand-in for the Unity engine's audio: no sound is heard; a source only keeps what it plays.
namespace UnityEngine
{
    /// <summary>A blank clip: sound files are not written.</summary>
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
