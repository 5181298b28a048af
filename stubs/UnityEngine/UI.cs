// Stand-in for Unity's UI, scene management and event system: the components hold their values
// and a Text reports its changes to the host; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        private string _text = "";
        public Font font;
        public int fontSize = 14;
        public bool resizeTextForBestFit;

        public string text
        {
            get { return _text; }
            set
            {
                if (_text == value) return;
                _text = value;
                Host.OnTextChanged(this, value);
            }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct Navigation
    {
        public Selectable selectOnUp;
        public Selectable selectOnDown;
        public Selectable selectOnLeft;
        public Selectable selectOnRight;
    }

    public class Selectable : MonoBehaviour
    {
        public Navigation navigation;
        public void Select() { EventSystems.EventSystem.current?.SetSelectedGameObject(gameObject); }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Dropdown : Selectable
    {
        public int value;
    }

    public class InputField : Selectable
    {
        public string text = "";
        /// <summary>No keyboard focus is kept: the host sets the text.</summary>
        public void ActivateInputField() { }
    }

    public class Slider : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        private float _value;
        public float minValue = 0;
        public float maxValue = 1;
        public Direction direction;

        public float value
        {
            get { return _value; }
            set { _value = Mathf.Clamp(value, minValue, maxValue); }
        }

        /// <summary>
        /// includeRectLayouts is ignored in this stub, while Unity's SetDirection also flips the
        /// slider's RectTransform layout when it is true.
        /// </summary>
        public void SetDirection(Direction newDirection, bool includeRectLayouts) { direction = newDirection; }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Only the two selection events exist in this stub; Unity's EventTriggerType also has pointer,
    /// drag, drop, scroll, submit, cancel and other entries.
    /// </summary>
    public enum EventTriggerType { Select, Deselect }

    /// <summary>Calls set in the scene for an object's selection events.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public class Entry
        {
            public EventTriggerType eventID;
            public UnityEvent callback = new UnityEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        internal static void Raise(GameObject target, EventTriggerType type)
        {
            if (target == null || !target.activeInHierarchy) return;
            foreach (EventTrigger trigger in target.GetComponents<EventTrigger>())
                if (trigger.enabled)
                    foreach (Entry entry in trigger.triggers.ToArray())
                        if (entry.eventID == type) entry.callback.Invoke();
        }
    }

    public class EventSystem : MonoBehaviour
    {
        private static EventSystem _current;
        private GameObject _selected;
        public GameObject firstSelectedGameObject;

        public static EventSystem current
        {
            get { return _current; }
            set { _current = value; }
        }

        public GameObject currentSelectedGameObject { get { return _selected; } }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == _selected) return;
            GameObject old = _selected;
            _selected = selected;
            EventTrigger.Raise(old, EventTriggerType.Deselect);
            EventTrigger.Raise(selected, EventTriggerType.Select);
        }

        private bool _moduleActive;

        private void OnEnable() { if (_current == null) _current = this; }

        /// <summary>As Unity's input module when it activates: selects the current or else the first selected object, raising its Select.</summary>
        private void Update()
        {
            if (_moduleActive) return;
            _moduleActive = true;
            SetSelectedGameObject(_selected != null ? _selected : firstSelectedGameObject);
        }

        private void OnDisable() { if (_current == this) _current = null; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene active = new Scene { name = "" };
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        /// <summary>Takes effect at the end of the frame, as in the player.</summary>
        public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
        /// <summary>
        /// The mode is ignored in this stub, so an Additive load is requested like a Single one,
        /// whereas Unity keeps the scenes already open for Additive.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Host.RequestScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Host.RequestScene(Host.ScenesInBuild[sceneBuildIndex]); }

        internal static void SetActive(string name) { active = new Scene { name = name }; }
        internal static void RaiseLoaded() { sceneLoaded?.Invoke(active, LoadSceneMode.Single); }
        internal static void ResetState() { active = new Scene { name = "" }; sceneLoaded = null; }
    }
}
