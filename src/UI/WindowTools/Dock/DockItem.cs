using JALNERO.UI.WindowTools.Window;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace JALNERO.UI.WindowTools.Dock
{
    /// <summary>
    /// A dock entry that shows a window title and toggles that window when clicked.
    /// </summary>
    public class DockItem : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// The WindowController instance to which this item is related to
        /// </summary>
        public WindowController forWindow;
        /// <summary>
        /// The label that should be assigned to this in a prefab
        /// </summary>
        public Text label;


        /// <summary>
        /// initializes the dock item
        /// </summary>
        /// <param name="w">The window this dockItem is about</param>
        public void init(WindowController w)
        {
            forWindow = w;
            refresh();
        }

        /// <summary>
        /// Refreshes the window label for this dock item
        /// </summary>
        public void refresh()
        {
            label.text = forWindow.windowTitle;
        }


        /// <summary>
        /// Bubbled up event from IPointerClickHandler and sent to the Window
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks of any pointer button toggle the window.
            forWindow.toggle();
        }
    }
}
