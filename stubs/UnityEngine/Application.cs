// Stand-in for UnityEngine's Application, Screen, LayerMask, GUI (nothing drawn), RectTransformUtility, UnityException.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static readonly List<string> openedURLs = new List<string>();

        // This is a desktop player, never Android.
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        // The player's bundle version as a new project sets it.
        public static string version => "1.0";
        // The folder whose Resources the game loads, as Assets holds Assets/Resources in the editor.
        public static string dataPath => Path.GetDirectoryName(Resources.rootPath);

        public static string persistentDataPath
        {
            get
            {
                string dir = Path.Combine(Path.GetTempPath(), "unity-persistent-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void OpenURL(string url) => openedURLs.Add(url);
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public struct LayerMask
    {
        // Unity's built-in layers and the project's own "PausedUI" (first user layer).
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "PausedUI" };

        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(layers, layerName);
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public sealed class GUISkin
    {
        public GUIStyle label { get; } = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();

        public static void Label(Rect position, string text) { }
    }

    public static class RectTransformUtility
    {
        // The camera maps the screen point into the world; the point is then taken into the rectangle's local space.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam != null ? cam.ScreenToWorldPoint(screenPoint) : (Vector3)screenPoint;
            localPoint = rect.localToWorldMatrix.inverse.MultiplyPoint3x4(world);
            return true;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
