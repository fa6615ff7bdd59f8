/*
 * A single menu entry that keeps the value it reports, the menu that owns it, and an optional
 * submenu. Hovering shows its submenu and hides the submenus of sibling items by switching their
 * Canvas components. Clicking a leaf entry sends its value to the owning menu's window controller.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace JALNERO.UI.WindowTools.Menu
{
    public class MenuItemController : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
    {
        public MenuController submenu;
        public Text label;
        /// <summary>
        /// Sent to the window controller when this item is clicked; items with a submenu never send
        /// it.
        /// </summary>
        public object myData;
        public MenuController myMenu;
        public string itemName;

        public void init(object myData, MenuController myMenu)
        {
            this.myData = myData;
            this.myMenu = myMenu;
        }

        /// <summary>
        /// Reparents the submenu under this item without keeping world position and zeroes its
        /// local position; setMenuPosition starts from that placement.
        /// </summary>
        public void init(MenuController submenu)
        {
            submenu.transform.SetParent(this.gameObject.transform, false);
            submenu.transform.localPosition = Vector3.zero;
            this.submenu = submenu;
        }

        public void setName(string itemName)
        {
            this.itemName = itemName;
            this.label.text = itemName;
        }

        public string getName()
        {
            return itemName;
        }


        public void OnPointerEnter(PointerEventData eventData)
        {
            // disable all submenus of sibling items
            MenuItemController siblingItem;
            // The loop includes this item itself, so its own submenu is hidden too and then shown
            // again below.
            int childCount = this.transform.parent.childCount;
            Transform parent = this.transform.parent;
            for (int i = 0; i < childCount; i++)
            {
                siblingItem = parent.GetChild(i).GetComponent<MenuItemController>();
                if (siblingItem != null && siblingItem.submenu != null)
                {
                    siblingItem.submenu.gameObject.GetComponent<Canvas>().enabled = false;
                }
            }

            // enable our submenu
            if (submenu != null)
            {
                submenu.gameObject.GetComponent<Canvas>().enabled = true;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (submenu == null)
            {
                // Only leaf items report, through the windowController of the menu that owns them.
                myMenu.windowController.menuOptionSelected(myData);
            }
        }
    }
}
