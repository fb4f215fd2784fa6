// A stand-in for the Unity engine: plain holders of what the screen and speakers would show,
// which the scripts set and the host prints. There is no renderer and no sound.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public IReadOnlyDictionary<string, object> Parameters => values;

        /// <summary>
        /// An unknown parameter name is added here. Unity's Animator warns and keeps no value for a
        /// parameter its controller lacks.
        /// </summary>
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetInteger(string name, int value) => values[name] = value;
    }

    /// <summary>Playing from the start, as with Unity's play on awake.</summary>
    public class ParticleSystem : Component
    {
        public string State { get; private set; } = "playing";

        public bool isPaused => State == "paused";
        public void Play() => State = "playing";
        public void Pause() => State = "paused";
        public void Stop() => State = "stopped";
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public AudioClip LastPlayed { get; private set; }

        public void Play() => LastPlayed = clip;
    }

    /// <summary>An orthographic camera on a fixed screen of 1280 by 720 pixels.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public int pixelWidth => 1280;
        public int pixelHeight => 720;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // The camera's rotation is ignored here. Unity maps the point through the camera's
            // full transform.
            Vector3 d = position - transform.position;
            float pixelsPerUnit = pixelHeight / (2 * orthographicSize);
            return new Vector3(pixelWidth / 2f + d.x * pixelsPerUnit, pixelHeight / 2f + d.y * pixelsPerUnit, d.z);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() => new List<UnityAction>(calls).ForEach(c => c());
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public float fillAmount { get; set; } = 1;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent { }
    }
}
