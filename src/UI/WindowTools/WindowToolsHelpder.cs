/*
 * Returns a window's rect in world space: its bottom-left world corner, with the local rect size
 * multiplied by the parent CanvasScaler's localScale. The static fields are shared scratch state
 * that each call overwrites.
 */
namespace JALNERO.UI.WindowTools
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class WindowToolsHelpder
    {
        private static Vector2 scale;
        private static CanvasScaler canvasScaler;

        private static Vector3[] corners;
        private static Vector3 bottomLeft;

        private static Vector2 scaledSize;

        public static Rect GetWorldRect(RectTransform rt, bool scaled = true)
        {
            canvasScaler = rt.gameObject.GetComponentInParent<CanvasScaler>();

            if (canvasScaler != null && scaled == true)
            {
                scale = canvasScaler.transform.localScale;
            }
            else
            {
                scale = new Vector2(1, 1);
            }

            // Convert coner values to worldspace
            corners = new Vector3[4];
            rt.GetWorldCorners(corners);

            // GetWorldCorners returns bottom-left first.
            bottomLeft = corners[0];

            // Example: a 200x100 rect under a scale of 0.5 gives a 100x50 size; with scaled false
            // or no scaler the size stays 200x100.
            scaledSize = new Vector2((scale.x * rt.rect.size.x), (scale.y * rt.rect.size.y));

            // Turn this in to a rect and return it
            return new Rect(bottomLeft, scaledSize);
        }
    }
}
