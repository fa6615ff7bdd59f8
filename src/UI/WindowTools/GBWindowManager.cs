/*
 * Owns the root window and tracks the canvas scale used for window work. init reads the localScale
 * of the nearest parent CanvasScaler, or uses (1,1) when there is none. The first init configures
 * the root window and captures its initial state; later calls restore that state. Update refreshes
 * the scale each frame once a scaler was found.
 */
namespace JALNERO.UI.WindowTools
{
    using UnityEngine;
    using UnityEngine.UI;
    using Window;

    public class GBWindowManager : MonoBehaviour
    {
        public WindowController windowTemplate; //the window prefab 
        public WindowController rootWindow; //the underlying window

        public KeyCode dragModifier = KeyCode.LeftShift; //Modifier needed for window dragging
        public KeyCode dragModifier2 = KeyCode.RightShift;

        public Canvas pixelPerfectCanvas;

        private bool initialStateIsSet = false;

        private bool canvasScaleFound = false;
        private CanvasScaler canvasScaler;
        private Vector2 scale;

        public void init()
        {
            this.canvasScaler = gameObject.GetComponentInParent<CanvasScaler>();

            if (this.canvasScaler != null) {
                this.canvasScaleFound = true;
                this.scale = canvasScaler.transform.localScale;
            } else
            {
                this.scale = new Vector2(1, 1);
            }

            // Setup runs only once per component, so a repeated init resets the root window
            // instead of configuring it again.
            if (this.initialStateIsSet == false)
            {
                this.rootWindow.init(null);
                this.rootWindow.SetConfiguration(false, false, false, true, false);
                this.rootWindow.getInitialState();
                this.rootWindow.SetEnabledScroll(false, false);
                this.rootWindow.SetPivot(Vector2.zero);
                this.initialStateIsSet = true;
            }
            else
            {
                this.rootWindow.resetInitialState();
            }
        }

        public void Update()
        {
            // canvasScaleFound is set only by init, so before init no update happens and
            // getCanvasScale returns a zero vector.
            if (this.canvasScaleFound)
            {
                this.scale = canvasScaler.transform.localScale;
            }
        }

        public Vector2 getCanvasScale()
        {
            return this.scale;
        }

        /// <summary>
        /// Begin and end calls have to be paired; a missing end call leaves pixelPerfect off.
        /// </summary>
        public void AnyWindowBeginDragOrResize()
        {
            if (this.pixelPerfectCanvas != null)
            {
                this.pixelPerfectCanvas.pixelPerfect = false;
            }
        }

        public void AnyWindowEndDragOrResize()
        {
            if (this.pixelPerfectCanvas != null)
            {
                this.pixelPerfectCanvas.pixelPerfect = true;
            }
        }
    }
}
