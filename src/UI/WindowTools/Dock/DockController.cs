using JALNERO.UI.WindowTools.Window;
using System.Collections.Generic;
using UnityEngine;

namespace JALNERO.UI.WindowTools.Dock
{
    /// <summary>
    /// Keeps one dock item per open window, keyed by the window controller.
    /// </summary>
    public class DockController : MonoBehaviour
    {
        /// <summary>
        /// Prefab that must be configured manually
        /// </summary>
        public DockItem dockItemTemplate;
        /// <summary>
        /// All dock items for currently opened windows
        /// </summary>
        public Dictionary<WindowController, DockItem> dockItems = new Dictionary<WindowController, DockItem>();

        /// <summary>
        /// Create an item for the dock, related to a WindowController instance
        /// </summary>
        /// <param name="window">The Window from which the dockItem should be instantiated</param>
        /// <returns>the dock item</returns>
        public DockItem createDockItem(WindowController window)
        {
            // The template is instantiated under this dock and switched on, so it can stay
            // inactive in the scene.
            GameObject g = Instantiate(dockItemTemplate.gameObject, transform);
            g.SetActive(true);

            DockItem d = g.GetComponent<DockItem>();
            d.init(window);
            // Dictionary.Add throws if the window already has a dock item, so call this once per
            // window.
            dockItems.Add(window, d);
            return d;
        }

        /// <summary>
        /// Destroys the dock item and removes it from the list
        /// </summary>
        /// <param name="window">Window instance for which a dock item should be removed</param>
        public void removeDockItem(WindowController window)
        {
            if (dockItems.ContainsKey(window))
            {
                Destroy(dockItems[window].gameObject);
                dockItems.Remove(window);
            }
        }

        /// <summary>
        /// Causes the text of the dock item to re-sync with the window title - dynamic titles supported
        /// </summary>
        /// <param name="window"></param>
        public void refreshDockItem(WindowController window)
        {
            if (dockItems.ContainsKey(window))
            {
                dockItems[window].refresh();
            }
        }
    }
}
