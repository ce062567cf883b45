// Stand-in of the Unity engine (UnityEngine): the screen / current view size (fixed, settable by the host).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
    }
}
