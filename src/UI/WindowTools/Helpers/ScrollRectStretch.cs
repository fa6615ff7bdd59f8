/*
 * Drives a scroll rect's LayoutElement minHeight from its content height. The height is capped so
 * the whole rect fits the root canvas height, minus the parts outside the viewport and
 * marginBottom. Scale comes from the parent CanvasScaler's transform times an optional second
 * reference, rebuilt in Update before ManualUpdate runs. minHeight is written only when the target
 * changes, and the scroll can then jump back to the top. Afterwards this rect is clamped to the
 * screen height and its bottom edge is kept above the margin.
 */
using JALNERO.UI.WindowTools.Window;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace JALNERO.UI.WindowTools.Helpers
{
    [ExecuteInEditMode]
    public class ScrollRectStretch : MonoBehaviour
    {
        private RectTransform myRectTransform;
        public GBScrollRect scrollrect;

        public LayoutElement scrollRectLayout;
        
        public RectTransform secondScaleReference;
        private bool secondScaleReferenceFound;

        public bool keepHeightWithinScreen = true;

        private Vector2 scale;
        private bool canvasScaleFound;
        private CanvasScaler canvasScaler;

        private Canvas canvas;
        /// <summary>
        /// The LayoutElement minHeight before this frame's update, used to detect a change.
        /// </summary>
        float oldHeight;

        /// <summary>
        /// Height taken by this rect apart from the viewport, rounded to whole units.
        /// </summary>
        private int heightWithoutScrollRect;
        public bool resetScrollToTopAfterUpdate = true;
        public int marginBottom;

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

            canvas = gameObject.GetComponentInParent<Canvas>().rootCanvas;
            if (canvas.renderMode == RenderMode.ScreenSpaceCamera)
            {
                renderCamera = canvas.worldCamera;
            }
        }

        void Update()
        {
            if (canvasScaleFound) scale = canvasScaler.transform.localScale;
            else scale = new Vector2(1, 1);

            if (secondScaleReferenceFound) scale = scale * secondScaleReference.localScale;
            
            ManualUpdate();
        }
        int frame  = 0;
        
        public void ManualUpdate()
        {
            
            oldHeight = scrollRectLayout.minHeight;
            heightWithoutScrollRect = Mathf.RoundToInt(WindowToolsHelpder.GetWorldRect(myRectTransform, false).height - WindowToolsHelpder.GetWorldRect(scrollrect.viewport, false).height);

            // Outside play mode, the root canvas is looked up again here if it was not yet set.
            if (!Application.isPlaying && canvas == null)
            {
                canvas = gameObject.GetComponentInParent<Canvas>().rootCanvas;
            }

            if (canvas != null)
            {
                // Example: canvas height 1080, heightWithoutScrollRect 120 and marginBottom 40
                // leave 920 for the scroll rect.
                remainingScreenHeight = ((RectTransform)canvas.transform).sizeDelta.y - heightWithoutScrollRect - marginBottom;
            }
            else
            {
                // Without a canvas, a fixed height of 100 is allowed.
                remainingScreenHeight = 100;
            }
            
            // Example with 920 remaining: content 500 high gives a target of 500; content 1500
            // high gives 920.
            if (scrollrect.content.sizeDelta.y < remainingScreenHeight)
            {          
                targetSRHeight = scrollrect.content.sizeDelta.y;

            }
            else
            {
                targetSRHeight = remainingScreenHeight;
            }

            // Writing only on change keeps the scroll from being reset to the top every frame,
            // which would stop the user from scrolling.
            if (oldHeight != targetSRHeight)
            {
                scrollRectLayout.minHeight = targetSRHeight;
                // After a resize the view goes back to the top of the content, if so set.
                if (resetScrollToTopAfterUpdate) scrollrect.verticalNormalizedPosition = 1f;
            }

            if (renderCamera != null)
            {
                // Screen-space y of the rect's pivot when a camera renders the canvas.
                yPosition = renderCamera.WorldToScreenPoint(myRectTransform.position).y * scale.y;
            }
            else
            {
                yPosition = myRectTransform.position.y;
            }

            // A rect taller than the screen gets height Screen.height and its position y moved to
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
                // at -50, so the height becomes 150 + (-50 - 20) = 80 and the bottom edge sits at
                // 20.
                myRectTransform.sizeDelta = new Vector2(myRectTransform.sizeDelta.x, myRectTransform.sizeDelta.y + (bottomEdgeDifferenceInUnscaledPixels - marginBottom * scale.y) / scale.y);
            }
        }

        /// <summary>
        /// Stays null unless the root canvas is ScreenSpaceCamera.
        /// </summary>
        private Camera renderCamera;
        private float bottomEdgeDifferenceInUnscaledPixels;
        private float yPosition;
        private float remainingScreenHeight;
        private float targetSRHeight;
    }
}
