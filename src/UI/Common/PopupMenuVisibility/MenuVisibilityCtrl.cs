using JALNERO.UI.WindowTools;
using UnityEngine;

namespace JALNERO.UI.Common.PopupMenuVisibility
{
    /// <summary>
    /// Hides an open popup menu when a mouse button is pressed outside it and outside its shown
    /// submenus, so a click on one of its items still reaches the item.
    /// </summary>
    public class MenuVisibilityCtrl : MonoBehaviour
    {
        /// <summary>
        /// Hides by disabling the menu's Canvas instead of deactivating its object.
        /// </summary>
        public bool hideViaCanvas = false;
        private bool detectMouse = false;

        public void addMouseDetector()
        {
            detectMouse = true;
        }

        void Update()
        {
            if (detectMouse && (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) && !isMouseOverMenu())
            {
                hide();
            }
        }

        private bool isMouseOverMenu()
        {
            // The menu and its submenus each have a Canvas; only enabled ones are shown.
            Canvas[] canvases = gameObject.GetComponentsInChildren<Canvas>(false);
            for (int i = 0; i < canvases.Length; i++)
            {
                if (canvases[i].enabled && WindowToolsHelpder.GetWorldRect((RectTransform)canvases[i].transform, true).Contains(Input.mousePosition))
                {
                    return true;
                }
            }
            return false;
        }

        private void hide()
        {
            if (hideViaCanvas)
            {
                GetComponent<Canvas>().enabled = false;
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
