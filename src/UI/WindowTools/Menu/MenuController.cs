/*
 * Builds a cascading popup menu from a dictionary of labels and values, where a backslash in a key
 * nests the entry under a submenu named by the text before it. init creates one item per plain key
 * and one group item per shared prefix. Each group item gets a hidden submenu, cloned from the
 * menu template and built recursively from the remaining key text. setMenuPosition then lays out
 * the root at the pointer and each submenu next to its parent, pushes menus back inside the
 * screen, and reparents every submenu under the root. The list of items with submenus is shared
 * state that positioning and reparenting walk, so init must run before setMenuPosition.
 */
using JALNERO.UI.Common.PopupMenuVisibility;
using JALNERO.UI.WindowTools.Helpers;

using JALNERO.UI.WindowTools.Window;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace JALNERO.UI.WindowTools.Menu
{
    public class MenuController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Prototype cloned under content for every item; Awake leaves it inactive so only the
        /// clones are shown.
        /// </summary>
        public MenuItemController menuItemTemplate;
        public Transform content;
        private RectTransform myRectTransform;
        public VerticalLayoutGroup vlg;
        public VerticalLayoutGroup innerVlg;
        public MenuScrollRectAutoHeight menuScrollRectAutoHeight;

        /// <summary>
        /// Item that opens this menu; null for the root menu, which turns the pointer forwarding at
        /// the bottom into a no-op.
        /// </summary>
        public MenuItemController relatedMenuItem;
        public WindowController windowController;

        

        public void Awake()
        {
            menuItemTemplate.gameObject.SetActive(false);
        }

        /// <summary>
        /// Clones the template under content, activates the clone, gives it its value and this menu
        /// as owner, then sets its label.
        /// </summary>
        private MenuItemController createMenuItem(string name, object value)
        {
            MenuItemController c = Instantiate(menuItemTemplate.gameObject, content).GetComponent<MenuItemController>();
            c.gameObject.SetActive(true);
            c.init(value, this);
            c.setName(name);
            return c;
        }

        /// <summary>
        /// Items owning a submenu, refilled by init; setMenuPosition and moveToTopLevel recurse
        /// through it, so it must match the items currently built.
        /// </summary>
        List<MenuItemController> subMenuItemsToInit = new List<MenuItemController>();

        public void init(Dictionary<string, object> options, MenuItemController forMenuItemController, GameObject menuTemplate, PointerEventData eventData = null, bool isTopLevel = false)
        {
            // Only the root menu gets the visibility component; nested menus are shown and hidden
            // through their Canvas by MenuItemController.
            if (isTopLevel)
            {
                MenuVisibilityCtrl visctrl = gameObject.AddComponent<MenuVisibilityCtrl>();
                visctrl.hideViaCanvas = true;
                visctrl.addMouseDetector();
            }

            relatedMenuItem = forMenuItemController;

            Dictionary<string, Dictionary<string, object>> dict = new Dictionary<string, Dictionary<string, object>>();

            subMenuItemsToInit.Clear();

            foreach (KeyValuePair<string, object> option in options)
            {
                
                // A key such as File\Save\As splits into the prefix File and the remainder
                // Save\As, which goes to the submenu and is split again there.
                string[] breakdown = option.Key.Split('\\');
                MenuItemController menuItem;
                if (breakdown.Length == 1)
                {
                    menuItem = createMenuItem(option.Key, option.Value);
                }
                else
                {
                    // The first key with a new prefix creates the group item, labelled with the
                    // prefix and given that key's value; later keys with the same prefix only add
                    // to its dictionary. The group value is never reported, because clicking an
                    // item that has a submenu does nothing.
                    if (!dict.ContainsKey(breakdown[0]))
                    {
                        dict.Add(breakdown[0], new Dictionary<string, object>());
                        menuItem = createMenuItem(breakdown[0], option.Value);
                        subMenuItemsToInit.Add(menuItem);
                    }
                    // Full keys are unique, so remainders under one prefix are too and this Add
                    // cannot collide.
                    dict[breakdown[0]].Add(option.Key.Substring(option.Key.IndexOf('\\') + 1), option.Value);
                }
            }

            for (int i = 0; i < subMenuItemsToInit.Count; i++)
            {
                // Each submenu is a fresh template clone built as a non-root menu, then
                // deactivated and handed to its item, which reparents it under itself.
                MenuController subMenu = Instantiate(menuTemplate).GetComponent<MenuController>();
                subMenu.init(dict[subMenuItemsToInit[i].getName()], subMenuItemsToInit[i], menuTemplate);
                subMenu.gameObject.SetActive(false);
                subMenuItemsToInit[i].init(subMenu);
            }
            // Positioning runs once from the root and reaches the submenus through recursion.
            if (isTopLevel)
            {
                setMenuPosition(eventData, isTopLevel);
            }
        }

        public void setMenuPosition(PointerEventData eventData = null, bool isTopLevel = false)
        {
            myRectTransform = (RectTransform)transform;

            // need to set the element itself active for its size to be calculated
            this.gameObject.SetActive(true);

            // calculate all sizes
            innerVlg.CalculateLayoutInputHorizontal();
            innerVlg.CalculateLayoutInputVertical();
            innerVlg.SetLayoutHorizontal();
            innerVlg.SetLayoutVertical();
            LayoutRebuilder.ForceRebuildLayoutImmediate(innerVlg.transform as RectTransform);
            menuScrollRectAutoHeight.ManualUpdate();



            Rect parentRect = new Rect();

            if (isTopLevel && eventData != null)
            {
                // position menu at cursor
                transform.position = eventData.position;
                // Divides out the content's world scale and multiplies by the canvas scale.
                // Example: local scale 1, content lossy scale 0.5 and canvas scale 1 give a local
                // scale of 2.
                transform.localScale = new Vector3(transform.localScale.x / windowController.content.transform.lossyScale.x * windowController.GBWindowManager.getCanvasScale().x, transform.localScale.y / windowController.content.transform.lossyScale.y * windowController.GBWindowManager.getCanvasScale().y, 1);
            }

            if (!isTopLevel)
            {
                // position on top of the calling menu item
                parentRect = WindowToolsHelpder.GetWorldRect((RectTransform)this.gameObject.transform.parent.gameObject.GetComponentInParent<MenuController>().transform, true);

                myRectTransform.localPosition = Vector3.zero;
                // Starts at the item's origin, then sets world y to the top of that rect (y plus
                // height).
                myRectTransform.position = new Vector3(myRectTransform.position.x, parentRect.position.y + parentRect.height, myRectTransform.position.z);

            }

            // if it's off screen, then move it to the left
            Rect worldRect = WindowToolsHelpder.GetWorldRect(myRectTransform, true);
            float right = worldRect.x + worldRect.width;
            if (isTopLevel)
            {
                // Example: a right edge at 1100 on a screen 1024 wide moves the menu 76 left, so
                // its right edge meets the screen edge.
                if (right > Screen.width)
                {
                    myRectTransform.Translate(0 - (right - Screen.width), 0, 0);
                }
            }
            else if (!isTopLevel)
            {
                //	else if from top level menu, just move it to the left
                if (right > Screen.width)
                {
                    // although may need to check if moving to the left puts it off screen as well
                    myRectTransform.Translate(0 - (worldRect.width + vlg.padding.left), 0, 0);
                } else
                {
                    // Otherwise it shifts right by the parent rect's width minus the right
                    // padding, so it opens beside the parent.
                    myRectTransform.Translate(parentRect.width - vlg.padding.right, 0, 0);
                }
            }

            // if it's off screen bottom, then move it up - don't remember why I added the height check, which prevents it
            float bottom = worldRect.y;
            // Rect y is the bottom edge; a negative bottom is lifted by exactly that amount, but
            // only when the menu is shorter than the screen.
            if (bottom < 0 && worldRect.height < Screen.height)
            {
                myRectTransform.Translate(0, 0 - bottom, 0);
            }

            // now for submenus

            for (int i = 0; i < subMenuItemsToInit.Count; i++)
            {
                // Submenus are positioned while still parented under their items, because the rect
                // lookup above walks that hierarchy; moveToTopLevel has to come after.
                subMenuItemsToInit[i].submenu.setMenuPosition();
            }

            if (isTopLevel)
            {
                // Passing the root's own rect leaves the root in place and reparents every nested
                // submenu under it, keeping world positions.
                moveToTopLevel(myRectTransform);
            }

            // Submenus end up active but with their Canvas off; MenuItemController turns that
            // Canvas on when its item is hovered.
            this.gameObject.GetComponent<Canvas>().enabled = isTopLevel;
            
        }

        public void moveToTopLevel(RectTransform topLevel)
        {

            if (myRectTransform != topLevel)
            {
                myRectTransform.SetParent(topLevel, true); // true = world position stays the same
            }


            for (int i = 0; i < subMenuItemsToInit.Count; i++)
            {
                subMenuItemsToInit[i].submenu.moveToTopLevel(topLevel);
            }
        }


        public void OnPointerEnter(PointerEventData eventData)
        {
            // this is used to trigger deactivation etc., function is a mirror of same function in MenuController
            if (relatedMenuItem != null)
            {
                // Passes null event data so the owning item's Button sees the pointer as still
                // over it while it is over this submenu.
                relatedMenuItem.GetComponent<Button>().OnPointerEnter(null);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (relatedMenuItem != null)
            {
                // Leaving the submenu is passed on the same way, so the item's Button also gets
                // the exit.
                relatedMenuItem.GetComponent<Button>().OnPointerExit(null);
            }
        }
    }
}
