// Stand-in for Unity's UI (UnityEngine.UI) and its events (UnityEngine.Events): graphics with colours, buttons and toggles with listeners.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        event Action listeners;

        public void AddListener(Action call)
        {
            listeners += call;
        }

        public void Invoke()
        {
            listeners?.Invoke();
        }
    }

    public class UnityEvent<T>
    {
        event Action<T> listeners;

        public void AddListener(Action<T> call)
        {
            listeners += call;
        }

        public void Invoke(T value)
        {
            listeners?.Invoke(value);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class ToggleGroup : Component
    {
        internal List<Toggle> toggles = new List<Toggle>();
    }

    public class Toggle : Component
    {
        public bool interactable = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        private bool on;
        private ToggleGroup toggleGroup;

        public ToggleGroup group
        {
            get => toggleGroup;
            set
            {
                toggleGroup = value;
                value.toggles.Add(this);
            }
        }

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                if (value && group != null)
                {
                    foreach (var other in group.toggles)
                    {
                        if (other != this)
                            other.isOn = false;
                    }
                }
                onValueChanged.Invoke(value);
            }
        }
    }
}
