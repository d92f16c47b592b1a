// Stand-in for UnityEngine.Application and UnityEngine.Screen (Unity engine is not available here):
// Quit hands over to Engine.Quit; the rest are fixed values for a portrait Android phone.
using System;

namespace UnityEngine
{

    public static class Application
    {
        public static void Quit() => Engine.Quit();
        public static void Quit(int exitCode) => Engine.Quit();
        public static bool isPlaying => true;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }
}
