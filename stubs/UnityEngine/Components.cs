// Stand-in for the Unity engine (not Unity's code): rendering, physics, particles, text, audio and
// animation, as plain data that the scripts set and the host reads. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material
    {
        private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        public Material() { }
        public Material(Material source)
        {
            m_colors = new Dictionary<string, Color>(source.m_colors);
            m_floats = new Dictionary<string, float>(source.m_floats);
        }

        public void SetColor(string name, Color value) { m_colors[name] = value; }
        public Color GetColor(string name) { return m_colors.TryGetValue(name, out Color c) ? c : Color.clear; }
        public void SetFloat(string name, float value) { m_floats[name] = value; }
        public float GetFloat(string name) { return m_floats.TryGetValue(name, out float f) ? f : 0f; }
    }

    /// <summary>Holds one Material of its own.</summary>
    public class Renderer : Component
    {
        private Material m_material = new Material();

        public bool enabled { get; set; } = true;
        public Material material { get { return m_material; } }

        internal override Component Clone()
        {
            Renderer copy = (Renderer)base.Clone();
            copy.m_material = new Material(m_material);
            return copy;
        }
    }

    /// <summary>A box of the given size centred on the object's position.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position;
            return Math.Abs(d.x) * 2f < size.x + other.size.x
                && Math.Abs(d.y) * 2f < size.y + other.size.y
                && Math.Abs(d.z) * 2f < size.z + other.size.z;
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor { get; set; } = Color.white;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>An orthographic camera: orthographicSize world units from the screen's centre to its
    /// top edge.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float pixels = Screen.height / (2f * orthographicSize);
            return new Vector3(Screen.width / 2f + local.x * pixels, Screen.height / 2f + local.y * pixels, local.z);
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public int fontSize { get; set; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    /// <summary>A clip that is silent but lasts its length.</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>Plays its clip, in real time, until the clip's length has passed.</summary>
    public class AudioSource : Behaviour
    {
        private float m_played;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            m_played = 0f;
        }

        public void Stop() { isPlaying = false; }

        internal void Tick(float seconds)
        {
            m_played += seconds;
            if (isPlaying && (clip == null || m_played >= clip.length)) isPlaying = false;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string m_state;

        internal AnimatorStateInfo(string state, float normalizedTime)
        {
            m_state = state;
            this.normalizedTime = normalizedTime;
        }

        /// <summary>The time in the state over the state's length.</summary>
        public float normalizedTime { get; }

        public bool IsName(string name) { return name == m_state; }
    }

    /// <summary>A bool parameter that turns true sends the animator, at its next update, into the
    /// state named by the parameter in capitals ("loading" to "LOADING"). A state lasts its length
    /// (1 s unless set) and goes back to "IDLE" once it has played once and its bool is false. A
    /// state's events call a method with an int on the object's scripts, as animation events do.</summary>
    public class Animator : Behaviour
    {
        private const string IDLE = "IDLE";

        private readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> m_lengths = new Dictionary<string, float>();
        private readonly List<(string state, float at, string method, int argument)> m_events = new List<(string, float, string, int)>();
        private string m_state = IDLE;
        private string m_next;
        private float m_time;

        public void SetBool(string name, bool value)
        {
            m_bools.TryGetValue(name, out bool old);
            m_bools[name] = value;
            if (value && !old) m_next = name.ToUpperInvariant();
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_state, m_time / Length(m_state));
        }

        /// <summary>Stand-in: how long the state lasts, as its clip would.</summary>
        public void SetStateLength(string state, float seconds) { m_lengths[state] = seconds; }

        /// <summary>Stand-in: an animation event at that second of the state.</summary>
        public void AddEvent(string state, float seconds, string method, int argument)
        {
            m_events.Add((state, seconds, method, argument));
        }

        internal void Tick(float deltaTime)
        {
            float before = m_time;
            m_time += deltaTime;
            if (m_next != null && m_next != m_state)
            {
                m_state = m_next;
                before = -1f;
                m_time = 0f;
            }
            m_next = null;
            if (m_state == IDLE) return;

            foreach (var e in m_events.Where(e => e.state == m_state && e.at > before && e.at <= m_time).ToList())
                foreach (MonoBehaviour mb in gameObject.components.OfType<MonoBehaviour>().ToList())
                    mb.Send(e.method, e.argument);

            bool held = m_bools.Any(p => p.Value && p.Key.ToUpperInvariant() == m_state);
            if (m_time >= Length(m_state) && !held)
            {
                m_state = IDLE;
                m_time = 0f;
            }
        }

        private float Length(string state) { return m_lengths.TryGetValue(state, out float s) ? s : 1f; }
    }
}
