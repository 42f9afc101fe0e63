// Stand-in for Unity's audio: no sound output; a source is "playing" for its clip's length.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        float startedAt = float.NegativeInfinity;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        /// <summary>
        /// Nothing here plays the clip on enable; Unity does when this is true.
        /// </summary>
        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; }
        public bool isPlaying => clip != null && startedAt > float.NegativeInfinity && (loop || Time.time - startedAt < clip.length);
        public void Play() { startedAt = Time.time; }
        public void Stop() { startedAt = float.NegativeInfinity; }
    }
}
