// Stand-in for Unity's UI, event system and renderers (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.Events): state only, nothing is drawn. Taps and swipes come from the host through Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> mListeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => mListeners.Add(call);
        public void Invoke() { foreach (var call in mListeners.ToArray()) call(); }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Unity's Sprite has no public constructor; sprites there come from Sprite.Create.
        /// </summary>
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> mColors = new Dictionary<string, Color>();
        public Material(string name) { this.name = name; }
        public Color GetColor(string name) => mColors.TryGetValue(name, out var c) ? c : Color.white;
        public void SetColor(string name, Color value) => mColors[name] = value;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length = 1) { this.name = name; this.length = length; }
        public float length { get; }
    }

    /// <summary>Plays nothing aloud: a played clip prints a line (when audible) and counts as playing for its length.</summary>
    public class AudioSource : Behaviour
    {
        private float mEndTime;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying => clip != null && mEndTime > Time.time;

        public void Play()
        {
            if (clip == null) return;
            mEndTime = loop ? float.MaxValue : Time.time + clip.length;
            if (volume > 0) Console.WriteLine("[Sound] " + clip.name);
        }
        public void Stop() => mEndTime = 0;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Shadow : Behaviour
    {
        public Color effectColor { get; set; }
    }

    public class Outline : Shadow { }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// value is stored as given, unlike Unity's Scrollbar, which clamps it to 0..1 and raises
        /// onValueChanged.
        /// </summary>
        public float value { get; set; }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// There is no clamp to minValue and maxValue and no onValueChanged event here, unlike
        /// Unity's Slider.
        /// </summary>
        public float value { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public int pixelDragThreshold { get; set; } = 10;
    }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
