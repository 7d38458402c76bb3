// Stands in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and UnityEngine.EventSystems.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        /// <summary>A copy whose listeners on copied objects are bound to the copies.</summary>
        internal UnityEventBase CloneRemapped(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var d in listeners)
            {
                copy.listeners.Add(d.Target is Object t && map.TryGetValue(t, out var mapped)
                    ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method)
                    : d);
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (var d in listeners.ToArray()) ((UnityAction)d)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var d in listeners.ToArray()) ((UnityAction<T0>)d)(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public float fillAmount { get; set; } = 1f;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = string.Empty;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Button : Behaviour
    {
        Image imageValue;

        public bool interactable { get; set; } = true;
        public SpriteState spriteState { get; set; }
        public UnityEvent onClick = new UnityEvent();

        public Image image
        {
            // Falls back to the first Image on the object in this stub; Unity returns the target
            // graphic as an Image.
            get { return imageValue != null ? imageValue : (imageValue = GetComponent<Image>()); }
            set { imageValue = value; }
        }
    }

    public class InputField : Behaviour
    {
        public string text { get; set; } = string.Empty;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }

    public class Toggle : Behaviour
    {
        bool value;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>onValueChanged is raised only when the value changes.</summary>
        public bool isOn
        {
            get { return value; }
            set
            {
                if (this.value == value) return;
                this.value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
