// Stand-in for Unity's immediate-mode GUI (GUILayout, GUILayoutOption, GUIUtility, Event, EventType). Holds
// only what src calls. Plain: nothing is drawn and no GUI event arrives, so buttons are never pressed and the
// current event is an ignored one; the copy buffer keeps what is set.
namespace UnityEngine
{
    public enum EventType { KeyDown = 4, KeyUp = 5, Ignore = 11 }

    public sealed class Event
    {
        public EventType type { get; set; } = EventType.Ignore;
        public KeyCode keyCode { get; set; }
        public static Event current { get; } = new Event();
    }

    public sealed class GUILayoutOption
    {
    }

    public sealed class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static bool Button(Texture image, params GUILayoutOption[] options) => false;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
    }

    public class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
