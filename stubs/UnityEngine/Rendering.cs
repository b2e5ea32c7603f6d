// Part of the plain stand-in of the Unity engine: renderers, sprites, materials, camera, animator and audio that keep their state (nothing is drawn or heard).
using System;

namespace UnityEngine
{
    /// <summary>Placeholder art: a named blank sprite.</summary>
    public sealed class Sprite : Object
    {
        /// <summary>
        /// This stub gives Sprite a public constructor, unlike Unity, where sprites are made
        /// through Sprite.Create.
        /// </summary>
        public Sprite() { }
    }

    public class Material : Object
    {
        [SerializeField] private Vector2 m_MainTextureOffset;

        public Vector2 mainTextureOffset { get => m_MainTextureOffset; set => m_MainTextureOffset = value; }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private int m_SortingOrder;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        public Vector2 size { get => m_Size; set => m_Size = value; }
    }

    public sealed class TrailRenderer : Renderer
    {
        [SerializeField] private Color m_StartColor = Color.white;
        [SerializeField] private Color m_EndColor = Color.white;

        public Color startColor { get => m_StartColor; set => m_StartColor = value; }
        public Color endColor { get => m_EndColor; set => m_EndColor = value; }
    }

    public sealed class TextMesh : Component
    {
        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private Color m_Color = Color.white;

        public string text { get => m_Text; set => m_Text = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;

        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
    }

    /// <summary>Plays no clips; it only keeps whether it is enabled.</summary>
    public sealed class Animator : Behaviour
    {
        /// <summary>
        /// Rebind does nothing in this stub, unlike Unity, where it rebuilds the animator's
        /// bindings and resets its state.
        /// </summary>
        public void Rebind() { }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        /// <summary>
        /// The stream argument is ignored and no sample data is kept, so a clip made here has only
        /// its sizes; length is samples divided by frequency, for example 44100 samples at 22050 Hz
        /// gives 2 seconds.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    /// <summary>Plays in game time: isPlaying while the clip (or a one-shot) lasts, or until Stop when it loops.</summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;
        private bool _playing;
        private float _playEnd;
        private float _oneShotEnd = -1f;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool loop { get => m_Loop; set => m_Loop = value; }

        /// <summary>Stand-in only, for the start to show: the clip of the last Play or PlayOneShot.</summary>
        public AudioClip lastPlayed { get; private set; }

        public bool isPlaying =>
            isActiveAndEnabled && ((_playing && (m_Loop || Time.time < _playEnd)) || Time.time < _oneShotEnd);

        public void Play()
        {
            if (m_Clip == null) return;
            _playing = true;
            _playEnd = Time.time + m_Clip.length;
            lastPlayed = m_Clip;
        }

        public void Stop()
        {
            _playing = false;
            _oneShotEnd = -1f;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null) return;
            _oneShotEnd = Math.Max(_oneShotEnd, Time.time + clip.length);
            lastPlayed = clip;
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }
}
