/*
 * Sends a button click to minimise, which deactivates the assigned window.
 */
using UnityEngine;

namespace JALNERO.UI.WindowTools.Window
{
    public class MinimiseButtonController : MonoBehaviour
    {
        public WindowController forWindow;

        public void OnClick()
        {
            forWindow.minimise();
        }
    }
}
