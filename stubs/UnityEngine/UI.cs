// Stand-in for the Unity engine's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems):
// the widgets keep what the scripts set, for the host to show and a test to read.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float value, minValue, maxValue;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        internal bool pointerOverUI;

        public static EventSystem current { get; } = new EventSystem();

        public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }
    }
}

// Namespaces the scripts only name in a `using`: one empty type each.
namespace UnityEngine.Events
{
    public class UnityEvent { }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest { }
}
