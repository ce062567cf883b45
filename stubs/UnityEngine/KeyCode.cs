// Stand-in of the Unity engine (UnityEngine): key codes (values as in the engine).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Delete = 127, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275,
        LeftArrow = 276, B = 98, E = 101, F = 102, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, R = 114, S = 115, U = 117, W = 119, Z = 122
    }
}
