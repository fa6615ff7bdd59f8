/*
 * Sends a button click to maximise on the assigned window.
 */
using UnityEngine;

namespace JALNERO.UI.WindowTools.Window
{
    public class MaximiseButtonController : MonoBehaviour
    {
        public WindowController forWindow;

        public void OnClick()
        {
            forWindow.maximise();
        }
    }
}
