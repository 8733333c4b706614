// Stand-ins for UnityEngine.UI and UnityEngine.EventSystems: the state the scripts read and set.
// Nothing is drawn; the host clicks a button by invoking its onClick, and selects with the EventSystem.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public Font font;
        public TextAnchor alignment;
        public bool resizeTextForBestFit;
    }

    public class Image : Graphic
    {
        public enum Type { Sliced }
        public Sprite sprite;
        public Type type;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() => Array.ForEach(listeners.ToArray(), a => a());
        }

        // Listeners added at run time are not copied with the button, as in Unity.
        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }

    public class InputField : Behaviour
    {
        public string text = "";
        public void ActivateInputField() => EventSystem.current.SetSelectedGameObject(gameObject);
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public List<OptionData> options = new List<OptionData>();
        public int value;
        public Text captionText;
        public void ClearOptions() => options.Clear();
    }
}

namespace UnityEngine
{
    public enum TextAnchor { MiddleCenter }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }

        public EventSystem() { current = this; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        // No UI is drawn here, so the mouse is never over it.
        public bool IsPointerOverGameObject() => false;
    }
}
