// Stand-in for Unity's Camera, Animator, AudioSource, AudioClip, ParticleSystem and Sprite: state
// only, but for the Animator, which plays one clip and sends the clip's end event.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    /// <summary>
    /// Plays one clip of clipLength seconds at speed; when it has played through it sends endEvent
    /// (such as AnimEnd) to the object's scripts. Enabling the object plays it from the start.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public float clipLength = 1f;
        public string endEvent;
        float played;

        void OnEnable() { played = 0; }

        internal void Step()
        {
            if (speed <= 0 || played >= clipLength) return;
            played += Time.deltaTime * speed;
            if (played >= clipLength - 1e-4f && endEvent != null) Engine.Message(gameObject, endEvent, null);
        }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f, volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object { }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    /// <summary>Blank placeholder art: a sprite is only its name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }
}
