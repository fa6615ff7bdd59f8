// Stand-in for the Unity engine, not the engine: written from what the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The pointer as the host's part sets it: its position, and the buttons pressed this frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        private static readonly HashSet<int> pressed = new HashSet<int>();

        public static bool GetMouseButtonDown(int button)
        {
            return pressed.Contains(button);
        }

        /// <summary>
        /// The host's part: a press of this button during the current frame (the stand-in's own
        /// name).
        /// </summary>
        public static void pressMouseButton(int button)
        {
            pressed.Add(button);
        }

        internal static void endFrame()
        {
            pressed.Clear();
        }
    }

    /// <summary>
    /// The screen's size in pixels, as the host's part sets it.
    /// </summary>
    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Application
    {
        public static bool isPlaying = true;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode { LeftShift, RightShift }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    /// <summary>
    /// An image asset; the stand-in draws nothing, so a sprite is only a named placeholder.
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// A camera; nothing is rendered, so screen points equal world points.
    /// </summary>
    public class Camera : Behaviour
    {
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }

    /// <summary>
    /// A UI canvas; a disabled canvas shows nothing of its own.
    /// </summary>
    public class Canvas : Behaviour
    {
        public bool pixelPerfect;
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;

        public Canvas rootCanvas
        {
            get
            {
                Canvas[] canvases = gameObject.GetComponentsInParent<Canvas>(true);
                return canvases[canvases.Length - 1];
            }
        }
    }

    public struct RectOffset
    {
        public int left;
        public int right;
    }

    /// <summary>
    /// A bundle of assets, made by the host's part from a list of asset names.
    /// </summary>
    public class AssetBundle : Object
    {
        private readonly string[] assetNames;

        public AssetBundle(params string[] assetNames)
        {
            this.assetNames = assetNames;
        }

        public string[] GetAllAssetNames()
        {
            return (string[])assetNames.Clone();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
}
