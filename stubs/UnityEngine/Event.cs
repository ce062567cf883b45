// Stand-in of the Unity engine (UnityEngine): the current GUI / scene event, set by the host.
using System;

namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8,
        DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12, ValidateCommand = 13, ExecuteCommand = 14, DragExited = 15,
        ContextClick = 16, MouseEnterWindow = 20, MouseLeaveWindow = 21,
        [Obsolete] mouseDown = 0, [Obsolete] mouseUp = 1, [Obsolete] mouseMove = 2, [Obsolete] mouseDrag = 3,
        [Obsolete] keyDown = 4, [Obsolete] keyUp = 5, [Obsolete] scrollWheel = 6, [Obsolete] repaint = 7, [Obsolete] layout = 8,
        [Obsolete] dragUpdated = 9, [Obsolete] dragPerform = 10, [Obsolete] ignore = 11, [Obsolete] used = 12
    }

    [Flags]
    public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }

    public sealed class Event
    {
        // the event being processed; the host sets it before calling OnInspectorGUI / OnSceneGUI
        public static Event current = new Event(EventType.Layout);

        EventType m_Type;

        public Event() { }
        public Event(EventType type) { m_Type = type; rawType = type; }
        public Event(Event other)
        {
            m_Type = other.m_Type; rawType = other.rawType; mousePosition = other.mousePosition; delta = other.delta; button = other.button;
            modifiers = other.modifiers; keyCode = other.keyCode; character = other.character; clickCount = other.clickCount; commandName = other.commandName;
        }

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
        public char character { get; set; }
        public int clickCount { get; set; }
        public string commandName { get; set; } = "";

        public bool shift { get { return Has(EventModifiers.Shift); } set { Set(EventModifiers.Shift, value); } }
        public bool control { get { return Has(EventModifiers.Control); } set { Set(EventModifiers.Control, value); } }
        public bool alt { get { return Has(EventModifiers.Alt); } set { Set(EventModifiers.Alt, value); } }
        public bool command { get { return Has(EventModifiers.Command); } set { Set(EventModifiers.Command, value); } }
        public bool isMouse { get { return m_Type == EventType.MouseDown || m_Type == EventType.MouseUp || m_Type == EventType.MouseMove || m_Type == EventType.MouseDrag || m_Type == EventType.ContextClick; } }
        public bool isKey { get { return m_Type == EventType.KeyDown || m_Type == EventType.KeyUp; } }

        bool Has(EventModifiers m) { return (modifiers & m) != 0; }
        void Set(EventModifiers m, bool on) { modifiers = on ? modifiers | m : modifiers & ~m; }

        public EventType GetTypeForControl(int controlID) { return m_Type; }
        public void Use() { m_Type = EventType.Used; }
    }
}
