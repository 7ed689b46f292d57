// Stand-in for the Unity engine: sprites, renderers, animators and sound, with no renderer or
// sound device; a sound that plays prints "sound: <clip name>".
namespace UnityEngine
{
    /// <summary>A blank placeholder with a name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Material : Object
    {
    }

    public class Renderer : Behaviour
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        private readonly Vector3[] positions = new Vector3[2];

        public Material material;

        public void SetWidth(float start, float end)
        {
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public Vector3 GetPosition(int index) => positions[index];
    }

    /// <summary>
    /// Plays the clips that the host gave it; when a clip's time is up, its event is sent to the
    /// animator's object.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, (float length, string endEvent)> clips = new Dictionary<string, (float, string)>();
        private double endTime;

        /// <summary>The clip playing, or null.</summary>
        public string playing { get; private set; }

        public void AddClip(string clipName, float length, string endEvent) => clips[clipName] = (length, endEvent);

        public void Play(string stateName)
        {
            endTime = Time.now + clips[stateName].length;
            playing = stateName;
        }

        internal void EndClip()
        {
            if (playing != null && Time.Reached(endTime))
            {
                string endEvent = clips[playing].endEvent;
                playing = null;
                gameObject.SendMessage(endEvent);
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        private double endTime;

        public AudioClip clip;

        public bool isPlaying => !Time.Reached(endTime);

        public void Play()
        {
            Console.WriteLine("sound: " + clip.name);
            endTime = Time.now + clip.length;
        }

        public void Stop() => endTime = 0;
    }
}
