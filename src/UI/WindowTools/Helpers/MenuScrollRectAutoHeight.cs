/*
 * Each frame, in play and edit mode, sizes this RectTransform to the scroll rect's content in
 * width, height or both, then keeps it within the screen. The scale used for screen comparisons is
 * the parent CanvasScaler's transform scale times an optional second reference scale. Update
 * rebuilds that scale before calling ManualUpdate. On the height path, the gap between this rect's
 * world height and the viewport's is added, so the parts outside the viewport keep their space.
 * When no screen clamp applies, a bottom-pivoted rect is moved down by its growth so its top edge
 * stays put.
 */
using JALNERO.UI.WindowTools.Window;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace JALNERO.UI.WindowTools.Helpers
{
    [ExecuteInEditMode]
    public class MenuScrollRectAutoHeight : MonoBehaviour
    {
        private RectTransform myRectTransform;
        public GBScrollRect scrollrect;
        public RectTransform secondScaleReference;
        private bool secondScaleReferenceFound;

        public bool width = true;
        public bool height = true;

        private Vector2 oldSizeDelta = Vector2.zero;

        public bool keepHeightWithinScreen = true;

        private Vector2 scale;
        private bool canvasScaleFound;
        private CanvasScaler canvasScaler;

        /// <summary>
        /// World height of this rect minus the viewport's world height, rounded: the space taken by
        /// everything around the viewport.
        /// </summary>
        private int viewportHeightDifference;
        /// <summary>
        /// Bottom margin, multiplied by scale.y before it is compared with the rect's bottom edge.
        /// </summary>
        public int marginBottom;

        private int frame;

        /// <summary>
        /// The scale logic here is repeated in Update; this first pass also records which scale
        /// sources exist.
        /// </summary>
        void Awake()
        {
            myRectTransform = (RectTransform)transform;
            canvasScaler = gameObject.GetComponentInParent<CanvasScaler>();

            if (canvasScaler != null)
            {
                canvasScaleFound = true;
                scale = canvasScaler.transform.localScale;
                if (secondScaleReference != null)
                {
                    secondScaleReferenceFound = true;
                    scale = scale * secondScaleReference.localScale;
                }
            }
            else
            {
                scale = new Vector2(1, 1);
                if (secondScaleReference != null)
                {
                    secondScaleReferenceFound = true;
                    scale = scale * secondScaleReference.localScale;
                }
            }

            // Needs a Canvas among the parents. A render camera is kept only for ScreenSpaceCamera
            // canvases; otherwise renderCamera stays null and the raw position is used.
            Canvas rootCanvas = gameObject.GetComponentInParent<Canvas>().rootCanvas;
            if (rootCanvas.renderMode == RenderMode.ScreenSpaceCamera)
            {
                renderCamera = rootCanvas.worldCamera;
            }
        }

        void Update()
        {
            if (canvasScaleFound) scale = canvasScaler.transform.localScale;
            else scale = new Vector2(1, 1);
            
            if (secondScaleReferenceFound) scale = scale * secondScaleReference.localScale;

            
            ManualUpdate();
        }

        public void ManualUpdate()
        {
            // Taken before resizing so the position compensation below can use the change in
            // height.
            oldSizeDelta = myRectTransform.sizeDelta;
            viewportHeightDifference = Mathf.RoundToInt((WindowToolsHelpder.GetWorldRect(myRectTransform, false).height - WindowToolsHelpder.GetWorldRect(scrollrect.viewport, false).height));
            if (width && height)
            {
                myRectTransform.sizeDelta = scrollrect.content.sizeDelta;
            }
            else if (width)
            {
                myRectTransform.sizeDelta = new Vector2(scrollrect.content.sizeDelta.x, myRectTransform.sizeDelta.y);
            }
            else if (height)
            {
                // Example: content height 300, this rect 350 world units high and viewport 300
                // gives a difference of 50, so the new height is 350.
                myRectTransform.sizeDelta = new Vector2(myRectTransform.sizeDelta.x, scrollrect.content.sizeDelta.y + viewportHeightDifference);
            }

            if (renderCamera != null)
            {
                yPosition = renderCamera.WorldToScreenPoint(myRectTransform.position).y * scale.y;
            }
            else
            {
                yPosition = myRectTransform.position.y;
            }

            // A rect taller than the screen is cut to Screen.height and its position y is set to
            // Screen.height.
            if (keepHeightWithinScreen && myRectTransform.sizeDelta.y * scale.y > Screen.height)
            {
                myRectTransform.sizeDelta = new Vector2(myRectTransform.sizeDelta.x, Screen.height);
                myRectTransform.position = new Vector3(myRectTransform.position.x, Screen.height, myRectTransform.position.z);
            }
            else if (keepHeightWithinScreen && yPosition - myRectTransform.sizeDelta.y * scale.y < marginBottom * scale.y)
            {
                //set size delta to bottom to margin
                bottomEdgeDifferenceInUnscaledPixels = yPosition - myRectTransform.sizeDelta.y * scale.y;
                // Example: yPosition 100, height 150, scale 1, marginBottom 20. The bottom edge is
                // at -50, below 20, so the height becomes 150 + (-50 - 20) = 80 and the bottom
                // edge lands exactly on 20.
                myRectTransform.sizeDelta = new Vector2(myRectTransform.sizeDelta.x, myRectTransform.sizeDelta.y + (bottomEdgeDifferenceInUnscaledPixels - marginBottom * scale.y) / scale.y);
            }
            else
            {
                if (height)
                {
                    if (frame++ > 2 && myRectTransform.pivot.y == 0f) //since this script also gets executed ONE time in Edit mode, we need to check the frames as well BUT only for window, not for menus
                    {
                        // Moving down by the height change keeps the top edge of a bottom-pivoted
                        // rect fixed as it grows or shrinks.
                        myRectTransform.localPosition = new Vector3(myRectTransform.localPosition.x, myRectTransform.localPosition.y - (myRectTransform.sizeDelta.y - oldSizeDelta.y), myRectTransform.localPosition.z);
                    }
                }
            }
        }

        /// <summary>
        /// Set only for ScreenSpaceCamera canvases; when null, yPosition falls back to world
        /// position.
        /// </summary>
        private Camera renderCamera;
        private float bottomEdgeDifferenceInUnscaledPixels;
        private float yPosition;
        private float ySizeDelta;
    }
}
