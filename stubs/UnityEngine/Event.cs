// Stand-in of the Unity engine (UnityEngine): the current GUI / scene event, set by the host.
using System;

namespace UnityEngine
{
    public enum EventType
    {
        /// <summary>
        /// Unity's EventType also has MouseMove = 2 and values such as ContextClick. This stub
        /// names neither of them, so casting those numbers gives unnamed enum values.
        /// </summary>
        MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7,
        Layout = 8, DragUpdated = 9, DragPerform = 10, Used = 12, ExecuteCommand = 14,
        [Obsolete] mouseDown = 0, [Obsolete] mouseUp = 1, [Obsolete] mouseDrag = 3, [Obsolete] keyDown = 4
    }

    [Flags]
    public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8 }

    public sealed class Event
    {
        // the event being processed; the host sets it before calling OnInspectorGUI / OnSceneGUI
        public static Event current = new Event(EventType.Layout);

        EventType m_Type;

        public Event() { }
        public Event(EventType type) { m_Type = type; rawType = type; }

        public EventType type
        {
            get { return m_Type; }
            set { m_Type = value; if (value != EventType.Used) rawType = value; }
        }
        public EventType rawType { get; private set; }
        public Vector2 mousePosition { get; set; }
        public Vector2 delta { get; set; }
        public int button { get; set; }
        public EventModifiers modifiers { get; set; }
        public KeyCode keyCode { get; set; }
        public int clickCount { get; set; }
        public string commandName { get; set; } = "";

        public bool shift { get { return Has(EventModifiers.Shift); } set { Set(EventModifiers.Shift, value); } }
        public bool control { get { return Has(EventModifiers.Control); } set { Set(EventModifiers.Control, value); } }
        public bool alt { get { return Has(EventModifiers.Alt); } set { Set(EventModifiers.Alt, value); } }
        public bool command { get { return Has(EventModifiers.Command); } set { Set(EventModifiers.Command, value); } }

        bool Has(EventModifiers m) { return (modifiers & m) != 0; }
        void Set(EventModifiers m, bool on) { modifiers = on ? modifiers | m : modifiers & ~m; }
        public void Use() { m_Type = EventType.Used; }
    }
}
