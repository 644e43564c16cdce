// Stand-in for UnityEngine.Screen (Unity engine, not available here): a 1080 x 1920 portrait screen.
namespace UnityEngine
{
    /// <summary>
    /// Screen size is fixed at 1080 by 1920; SetResolution changes nothing.
    /// </summary>
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static float dpi { get { return 480f; } }
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen) { }
    }
}
