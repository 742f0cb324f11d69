// Stand-in for Unity's UI pieces the scripts and the host use: RectTransform, Image, ScrollRect, Button with
// its onClick event (UnityEvent, UnityAction). Nothing is laid out or drawn; the host wires onClick as the
// scene would and invokes it on `click`.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        /// <summary>Host side: a new object whose transform is a RectTransform, as a UI element in a scene has.</summary>
        public static GameObject NewObject(string name)
        {
            return new GameObject(new RectTransform(), name);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        /// <summary>Calls every listener in order; an exception in one is printed and the rest still run.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                Engine.Guard(() => call(), call.Method.DeclaringType?.Name + "." + call.Method.Name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        float fill = 1f;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
