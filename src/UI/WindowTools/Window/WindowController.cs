/*
 * Manages a nested UI window: each window keeps child windows under its content object and lists
 * them in childWindows. Non-template children also get a dock entry. Title-bar drags move a window
 * with the pointer clamped to the parent's scroll viewport, and border drags resize it from the
 * grabbed edge or corner. Position, size and maximise work with a bottom-left pivot, which
 * SetPivot switches to without moving the window. getInitialState registers windows already in the
 * hierarchy and records their layout, and resetInitialState later destroys added windows and
 * restores that layout. An optional IWindowHelper gets per-frame updates and drag notices,
 * supplies right-click menu data and receives the chosen option.
 */
using JALNERO.UI.WindowTools.Connectors;
using JALNERO.UI.WindowTools.Dock;
using JALNERO.UI.WindowTools.Helpers;
using JALNERO.UI.WindowTools.Menu;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace JALNERO.UI.WindowTools.Window
{
    public class WindowController : MonoBehaviour, IPointerClickHandler
    {
        // IDIOM:
        // catch-all-functionality + separate-iwindowhelper-informing = reusable-windows-in-any-context
        [Header("Initial configuration")]
        public string windowTitle;
        public bool titleBarOn;
        public bool resizableOn;
        public bool minimiseButtonOn;
        public bool maximiseButtonOn;
        public bool dockOn;
        /// <summary>
        /// Such windows, like templates, are minimised by both getInitialState and
        /// resetInitialState.
        /// </summary>
        public bool startMinimised;
        public bool scrollX = false;
        public bool scrollY = false;
        /// <summary>
        /// When set, OnEnable scrolls the content back to its origin every time the window is
        /// activated, including by restore and toggle.
        /// </summary>
        public bool resetScrollOnEnable = false;
        /// <summary>
        /// Matched by getByConfigurationId.
        /// </summary>
        public string configurationId;
        /// <summary>
        /// Templates are listed in childWindows but get no dock item and are kept minimised;
        /// CreateWindow marks its clones false.
        /// </summary>
        public bool isTemplate;
        public bool autosize;
        public RectTransform autoSizeSecondaryScaleReference;

        [Header("References")]
        public GBWindowManager GBWindowManager;
        public WindowController parentWindow;
        public IWindowHelper windowHelper;
        public ConnectorManager connectorManager;

        [Header("Elements")]
        public GameObject titleBar;
        public TextMeshProUGUI titleBarText;
        public Image windowIcon;
        public Image windowBg;
        public GameObject resizeBorder;
        public GameObject noResizeBorder;
        public GameObject minimiseButton;
        public GameObject maximiseButton;
        public GameObject content;
        public DockController dockController;
        public GBScrollRect scrollRect;

        /// <summary>
        /// Lower bound in canvas units, applied only by border resizing.
        /// </summary>
        public Vector2 minimumSize = new Vector2(100, 30);
        private RectTransform myTransform;
        private bool rectTransformFound;
        private RectTransform scrollRectTransform;
        private bool scrollRectTransformFound;
        /// <summary>
        /// Pointer-to-window offset in world space, taken with the bottom-left pivot; OnDrag adds
        /// it back to the pointer.
        /// </summary>
        private Vector3 distanceToMouseAtDragStart;
        private Vector3 mousePositionAtDragStart;
        private Vector2 sizeDeltaAtDragStart;
        private Vector3 borderDragStart;
        /// <summary>
        /// Pointer distance from an edge within which a border drag counts as grabbing that edge.
        /// </summary>
        private int borderCornerSize = 40;
        private Vector3 constrainedMousePosition;
        /// <summary>
        /// Windows this one manages; DestroyWindow only acts on members of this list.
        /// </summary>
        public List<WindowController> childWindows = new List<WindowController>();
        private Dictionary<WindowController, List<Vector2>> initialChildWindowsPosAndSize = new Dictionary<WindowController, List<Vector2>>(); // list of children's initial position and size

        public List<RectTransform.Edge> currentBorderDragModes = new List<RectTransform.Edge>(); // on border drag, this stores the edge being dragged


        public MenuController rightClickMenuTemplate;
        /// <summary>
        /// The open right-click menu; it is destroyed before the next one is built and hidden when
        /// an option is picked.
        /// </summary>
        public MenuController rightClickMenuCurrent;

        /// <summary>
        /// Single listener set by setMoveCallback and called only at the end of a title-bar drag.
        /// </summary>
        private Action<WindowController> moveCallback;


        public void Awake()
        {
            // The menu template stays inactive; OnPointerClick activates the clones.
            rightClickMenuTemplate.gameObject.SetActive(false);
        }

        void Update()
        {
            if (windowHelper != null) windowHelper.Update();
        }

        private void OnEnable()
        {
            if (resetScrollOnEnable)
            {
                scrollRect.content.anchoredPosition = Vector3.zero;
            }
        }

        public void init(WindowController parentWindow)
        {
            // Takes the first GBWindowManager on this object or its ancestors, including inactive
            // ones.
            GBWindowManager = gameObject.GetComponentsInParent<GBWindowManager>(true)[0];
            this.parentWindow = parentWindow;
            if (GBWindowManager == null) Debug.Log("Unable to locate GBWindowManager above me.");
        }

        public IWindowHelper GetWindowHelper()
        {
            return this.windowHelper;
        }

        public void SetWindowHelper(IWindowHelper helper)
        {
            windowHelper = helper;
        }


        /// <summary>
        /// Shows or hides the title bar, dock and buttons from the flags, and shows exactly one of
        /// the two border objects. With autosize it adds a MenuScrollRectAutoHeight set to adjust
        /// height but not width, without keeping the height within the screen.
        /// </summary>
        public void ApplyConfiguration()
        {
            dockController.gameObject.SetActive(dockOn);
            titleBar.gameObject.SetActive(titleBarOn);

            resizeBorder.gameObject.SetActive(resizableOn);
            noResizeBorder.gameObject.SetActive(!resizableOn);

            minimiseButton.gameObject.SetActive(minimiseButtonOn);
            maximiseButton.gameObject.SetActive(maximiseButtonOn);

            if (autosize)
            {
                MenuScrollRectAutoHeight scrollrectauto = gameObject.AddComponent<MenuScrollRectAutoHeight>();
                scrollrectauto.scrollrect = scrollRect;
                scrollrectauto.width = false;
                scrollrectauto.keepHeightWithinScreen = false;
                scrollrectauto.secondScaleReference = autoSizeSecondaryScaleReference;
            }
        }

        public WindowController CreateWindow(bool titleBarOn, bool resizableOn, bool minimiseButtonOn, bool dockOn, bool autosize)
        {
            // Cloned under this window's content, so the new window is a child of this one and
            // init finds the same manager above it.
            WindowController createdWindow = Instantiate(GBWindowManager.windowTemplate.gameObject, content.transform).GetComponent<WindowController>();
            createdWindow.isTemplate = false;
            createdWindow.init(this);
            createdWindow.SetConfiguration(titleBarOn, resizableOn, minimiseButtonOn, dockOn, autosize);

            StoreCreatedWindow(createdWindow);

            return createdWindow;
        }

        /// <summary>
        /// Keeps the settings serialized on the template; unlike the other overload it does not
        /// call SetConfiguration or ApplyConfiguration.
        /// </summary>
        public WindowController CreateWindow(WindowController fromTemplate)
        {
            WindowController createdWindow = Instantiate(fromTemplate.gameObject, content.transform).GetComponent<WindowController>();
            createdWindow.isTemplate = false;
            createdWindow.init(this);

            StoreCreatedWindow(createdWindow);

            return createdWindow;
        }

        private void StoreCreatedWindow(WindowController newWindow)
        {
            childWindows.Add(newWindow);
            // Both CreateWindow overloads clear the flag first, so templates reach this point only
            // from getInitialState and never get a dock item.
            if (!newWindow.isTemplate)
            {
                dockController.createDockItem(newWindow);
            }
        }

        public void DestroyWindow(WindowController wc)
        {
            // Windows not in childWindows are ignored, so each window goes through this path at
            // most once.
            if (childWindows.Contains(wc))
            {
                childWindows.Remove(wc);
                dockController.removeDockItem(wc);
                Destroy(wc.gameObject);
            }
        }

        public void OnDestroy()
        {
            // Keeps its own list because DestroyWindow removes entries from childWindows, so the
            // loop that walks childWindows only records them.
            List<WindowController> destroyOnSecondPass = new List<WindowController>();
            for (int i = 0; i < childWindows.Count; i++)
            {
                destroyOnSecondPass.Add(childWindows[i]);
            }
            for (int i = 0; i < destroyOnSecondPass.Count; i++)
            {
                DestroyWindow(destroyOnSecondPass[i]);
            }

            childWindows.Clear();
            initialChildWindowsPosAndSize.Clear();
        }

        public RectTransform getRectTransform()
        {
            // The lookup result is cached, and the flag rather than a null check decides whether
            // to fetch it again.
            if (!rectTransformFound)
            {
                myTransform = gameObject.GetComponent<RectTransform>();
                rectTransformFound = true;
            }

            return myTransform;
        }

        public RectTransform getScrollRectTransform()
        {
            if (!scrollRectTransformFound)
            {
                scrollRectTransform = scrollRect.gameObject.GetComponent<RectTransform>();
                scrollRectTransformFound = true;
            }

            return scrollRectTransform;
        }

        /// <summary>
        /// World rect of the scroll viewport: the area children are maximised into and dragged
        /// within.
        /// </summary>
        public Rect getScrollWorldRect()
        {
            return WindowToolsHelpder.GetWorldRect(getScrollRectTransform(), true);
        }

        public Rect getWindowWorldRect()
        {
            return WindowToolsHelpder.GetWorldRect(getRectTransform(), true);
        }

        public void minimise()
        {
            // Deactivating also hides all child windows; OnEnable runs again when the window is
            // restored.
            gameObject.SetActive(false);
        }

        public void restore()
        {
            gameObject.SetActive(true);
        }

        public void maximise()
        {
            Rect parentRect = parentWindow.getScrollWorldRect();
            // World size divided by canvas scale gives canvas units. Example: an 800x600 viewport
            // at canvas scale 2 gives a sizeDelta of 400x300. The position that follows puts the
            // bottom-left corner at minus that height, so the top edge lands on the content's
            // local origin.
            getRectTransform().sizeDelta = new Vector2(parentRect.width / GBWindowManager.getCanvasScale().x, parentRect.height / GBWindowManager.getCanvasScale().x);

            // pos is in the bottom left
            SetPosition(new Vector2(0, 0 - parentRect.height / GBWindowManager.getCanvasScale().x));
        }

        public void toggle()
        {
            gameObject.SetActive(!gameObject.activeSelf);
            if (gameObject.activeSelf)
            {
                // set last sibling so it goes above all existing windows
                gameObject.transform.SetAsLastSibling();
            }
        }

        public void SetTitle(string windowTitle)
        {
            this.windowTitle = windowTitle;
            titleBarText.text = windowTitle;

            // refresh dock, if it exists
            if (parentWindow != null)
            {
                // A window with no parent has no dock to refresh.
                parentWindow.dockController.refreshDockItem(this);
            }

        }

        public void SetIcon(Sprite icon)
        {
            // A null sprite hides the image object instead of showing an empty image.
            if (icon != null)
            {
                windowIcon.sprite = icon;
                if (!windowIcon.gameObject.activeSelf) windowIcon.gameObject.SetActive(true);
            }
            else
            {
                windowIcon.gameObject.SetActive(false);
            }
        }

        public void SetWindowBackground(Sprite bg)
        {
            // Follows the same null rule as SetIcon.
            if (bg != null)
            {
                windowBg.sprite = bg;
                if (!windowBg.gameObject.activeSelf) windowBg.gameObject.SetActive(true);
            }
            else
            {
                windowBg.gameObject.SetActive(false);
            }
        }

        public void SetSize(Vector2 size)
        {
            // SetSize, SetPosition and GetPosition all switch to a bottom-left pivot first, so a
            // stored position always means the bottom-left corner.
            SetPivot(new Vector2(0, 0));
            getRectTransform().sizeDelta = size;
        }

        public void SetPosition(Vector2 pos)
        {
            SetPivot(new Vector2(0, 0));
            getRectTransform().localPosition = pos;
        }

        public Vector2 GetPosition()
        {
            // Reading the position also changes the pivot, although SetPivot keeps the window
            // where it is.
            SetPivot(new Vector2(0, 0));
            return getRectTransform().localPosition;
        }

        public void SetEnabledScroll(bool horizontal, bool vertical)
        {
            scrollRect.horizontal = horizontal;
            scrollRect.vertical = vertical;
        }

        public void SetGrid(bool grid)
        {
            // Switches the content's VerticalLayoutGroup, so child objects are either arranged by
            // it or left at their own positions.
            content.GetComponent<VerticalLayoutGroup>().enabled = grid;
        }

        public void SetConfiguration(bool titleBarOn, bool resizableOn, bool minimiseButtonOn, bool dockOn, bool autosize)
        {
            this.titleBarOn = titleBarOn;
            this.resizableOn = resizableOn;
            this.minimiseButtonOn = minimiseButtonOn;
            this.dockOn = dockOn;
            this.autosize = autosize;

            ApplyConfiguration();
        }

        public Vector3 getConstrainedMousePosition()
        {
            // Clamps the pointer into the parent's scroll viewport. Example: a viewport spanning x
            // 100 to 600 turns a pointer x of 700 into 600. This needs parentWindow set.
            constrainedMousePosition = Input.mousePosition;
            Rect parentRect = parentWindow.getScrollWorldRect();

            if (constrainedMousePosition.x < parentRect.x)
            {
                constrainedMousePosition.x = parentRect.x;
            }
            if (constrainedMousePosition.x > parentRect.x + parentRect.width)
            {
                constrainedMousePosition.x = parentRect.x + parentRect.width;
            }
            if (constrainedMousePosition.y < parentRect.y)
            {
                constrainedMousePosition.y = parentRect.y;
            }
            if (constrainedMousePosition.y > parentRect.y + parentRect.height)
            {
                constrainedMousePosition.y = parentRect.y + parentRect.height;
            }

            return constrainedMousePosition;
        }

        public void OnBeginDrag()
        {
            GBWindowManager.AnyWindowBeginDragOrResize();

            //// bring it to the bottom of the array of windows, so it gets drawn last
            transform.SetAsLastSibling();

            // pivot around the bottom left
            SetPivot(new Vector2(0, 0));

            // The offset is measured after the pivot change, so it is relative to the bottom-left
            // corner and keeps the grabbed point under the cursor in OnDrag.
            distanceToMouseAtDragStart = getRectTransform().position - Input.mousePosition;

            if (windowHelper != null) windowHelper.OnBeginDrag(this);
        }

        public void OnDrag()
        {
            // Only the pointer is clamped, not the window, so the window itself can still extend
            // past the viewport.
            Vector3 newPos = getConstrainedMousePosition() + distanceToMouseAtDragStart;
            // New position minus old position: the distance the window moves.
            Vector3 mouseMoveDistance = newPos - getRectTransform().position;
            getRectTransform().position = newPos;

            if (windowHelper != null) windowHelper.OnDrag(this, mouseMoveDistance);
        }

        public void OnEndDrag()
        {
            GBWindowManager.AnyWindowEndDragOrResize();

            // Border resizes never reach this callback.
            moveCallback?.Invoke(this);

            if (windowHelper != null) windowHelper.OnEndDrag(this);

        }

        public void OnBeginBorderDrag(BaseEventData data)
        {
            GBWindowManager.AnyWindowBeginDragOrResize();

            // bring it to the bottom of the array of windows, so it gets drawn last
            transform.SetAsLastSibling();

            // These start values are the base that OnBorderDrag measures from, so each event
            // recomputes the size rather than accumulating it.
            mousePositionAtDragStart = Input.mousePosition;
            sizeDeltaAtDragStart = getRectTransform().sizeDelta;

            PointerEventData pointerPosition = data as PointerEventData;
            // The event data must be a PointerEventData; its position decides which edges are
            // grabbed.
            borderDragStart = pointerPosition.position;

            Vector3[] corners = new Vector3[4];
            getRectTransform().GetWorldCorners(corners);
            // Pointer offset from the bottom-left world corner.
            Vector3 pos = (Vector3)pointerPosition.position - corners[0]; // 0 is bottom left

            currentBorderDragModes.Clear();

            // At most one horizontal and one vertical edge are picked, so a corner yields two.
            // Example: in a window 300 wide, an offset of 280 is above 300 - 40 = 260, so Right is
            // picked; an offset of 150 picks no side.
            if (pos.x < borderCornerSize)
            {
                currentBorderDragModes.Add(RectTransform.Edge.Left);
            } else if (pos.x > (corners[2].x - corners[0].x) - borderCornerSize)
            {
                currentBorderDragModes.Add(RectTransform.Edge.Right);
            }
            if (pos.y < borderCornerSize)
            {
                currentBorderDragModes.Add(RectTransform.Edge.Bottom);
            } else if (pos.y > (corners[2].y - corners[0].y) - borderCornerSize)
            {
                currentBorderDragModes.Add(RectTransform.Edge.Top);
            }


            // The pivot moves to the edge opposite each grabbed one, so a sizeDelta change moves
            // only the grabbed edge; an axis with no edge keeps pivot 0.
            Vector2 desiredPivot = Vector2.zero;

            for (int i = 0; i < currentBorderDragModes.Count; i++)
            {
                switch (currentBorderDragModes[i])
                {
                    case RectTransform.Edge.Left:
                        desiredPivot.x = 1;
                        break;
                    case RectTransform.Edge.Right:
                        desiredPivot.x = 0;
                        break;
                    case RectTransform.Edge.Bottom:
                        desiredPivot.y = 1;
                        break;
                    case RectTransform.Edge.Top:
                        desiredPivot.y = 0;
                        break;
                }
            }

            // SetPivot compensates the position, so switching the pivot does not move the window.
            SetPivot(desiredPivot);
        }

        public void OnBorderDrag(BaseEventData data)
        {
            Vector3 constrainedMousePosition = getConstrainedMousePosition();
            // Example: at canvas scale 2, dragging the right edge from x 500 to 600 adds 100 / 2 =
            // 50 to the width.
            Vector2 newSize = sizeDeltaAtDragStart;

            // Left and Bottom subtract the delta, because moving those edges toward lower
            // coordinates enlarges the window.
            if (currentBorderDragModes.Contains(RectTransform.Edge.Left))
            {
                newSize.x -= (constrainedMousePosition.x - mousePositionAtDragStart.x) / GBWindowManager.getCanvasScale().x;
            }

            if (currentBorderDragModes.Contains(RectTransform.Edge.Right))
            {
                newSize.x += (constrainedMousePosition.x - mousePositionAtDragStart.x) / GBWindowManager.getCanvasScale().x;
            }

            if (currentBorderDragModes.Contains(RectTransform.Edge.Top))
            {
                newSize.y += (constrainedMousePosition.y - mousePositionAtDragStart.y) / GBWindowManager.getCanvasScale().x;
            }

            if (currentBorderDragModes.Contains(RectTransform.Edge.Bottom))
            {
                newSize.y -= (constrainedMousePosition.y - mousePositionAtDragStart.y) / GBWindowManager.getCanvasScale().x;
            }

            // Only a lower bound is enforced here; the clamped pointer is the only limit on
            // growth.
            if (newSize.x < minimumSize.x)
            {
                newSize.x = minimumSize.x;
            }

            if (newSize.y < minimumSize.y)
            {
                newSize.y = minimumSize.y;
            }

            //// hack to make the adjustment in terms of the window size rather than the scrollrect size; should be identical if scale is x1, so can do everywhere
            getRectTransform().sizeDelta = newSize;

        }

        public void OnEndBorderDrag(BaseEventData data)
        {
            // Only notifies the manager; edge modes and pivot stay as they are until the next
            // border drag.
            GBWindowManager.AnyWindowEndDragOrResize();
        }

        public void getInitialState()
        {
            // Registers windows already placed under content. Only direct children are checked;
            // deeper windows are handled by each child's own recursive call.
            int childCount = content.transform.childCount;

            for (int i = 0; i < childCount; i++) // no foreach
            {
                WindowController childWindow = content.transform.GetChild(i).gameObject.GetComponent<WindowController>();
                if (childWindow != null)
                {
                    childWindow.SetPivot(new Vector2(0, 0));
                    // Recorded after the switch to a bottom-left pivot, so reset restores the same
                    // corner. Dictionary.Add throws ArgumentException if this runs twice for the
                    // same child.
                    initialChildWindowsPosAndSize.Add(childWindow, new List<Vector2> { childWindow.getRectTransform().localPosition, childWindow.getRectTransform().sizeDelta });
                    StoreCreatedWindow(childWindow);
                    // Recursion runs before the child's own init, which only searches upward for
                    // the manager and stores the parent.
                    childWindow.getInitialState();
                    childWindow.init(this);
                    childWindow.ApplyConfiguration();
                    childWindow.SetEnabledScroll(childWindow.scrollX, childWindow.scrollY);

                    // Templates stay hidden whatever startMinimised says.
                    if (childWindow.startMinimised || childWindow.isTemplate)
                    {
                        childWindow.minimise();
                    } else
                    {
                        childWindow.restore();
                    }
                }
            }
        }

        public void resetInitialState()
        {
            // Children absent from the recorded layout, such as ones made by CreateWindow, are
            // collected here and destroyed.
            List<WindowController> destroyOnSecondPass = new List<WindowController>();
            for (int i = 0; i < childWindows.Count; i++)
            {
                if (!initialChildWindowsPosAndSize.ContainsKey(childWindows[i])) destroyOnSecondPass.Add(childWindows[i]);
            }
            for (int i = 0; i < destroyOnSecondPass.Count; i++)
            {
                DestroyWindow(destroyOnSecondPass[i]);
            }

            // Recorded windows are the same objects, moved, resized and reset recursively; index 0
            // is the position and index 1 the size.
            foreach (KeyValuePair<WindowController, List<Vector2>> pair in initialChildWindowsPosAndSize)
            {
                pair.Key.SetPosition(pair.Value[0]);
                pair.Key.SetSize(pair.Value[1]);
                pair.Key.resetInitialState();

                if (pair.Key.startMinimised || pair.Key.isTemplate)
                {
                    pair.Key.minimise();
                }
                else
                {
                    pair.Key.restore();
                }
            }
        }

        public void SetPivot(Vector2 pivot)
        {
            // Shifts localPosition by the pivot change times the scaled, rotated size, so the
            // window stays put. Example: size 200x100, scale 1, no rotation, pivot 0.5,0.5 changed
            // to 0,0 gives a delta of 100,50, so localPosition drops by 100,50 and the bottom-left
            // corner is unchanged.
            Vector3 deltaPivot = getRectTransform().pivot - pivot;
            deltaPivot.Scale(getRectTransform().rect.size);
            deltaPivot.Scale(getRectTransform().localScale);
            deltaPivot = getRectTransform().rotation * deltaPivot;
            getRectTransform().pivot = pivot;
            getRectTransform().localPosition -= deltaPivot;
        }

        public WindowController getByConfigurationId(string id)
        {
            // Searches this window itself and inactive descendants at any depth, and returns the
            // first match or null.
            WindowController[] instantiatedWindows = gameObject.GetComponentsInChildren<WindowController>(true);
            for (int i = 0; i < instantiatedWindows.Length; i++)
            {
                if (instantiatedWindows[i].configurationId == id) return instantiatedWindows[i];
            }
            return null;
        }

        public void rightClickMenuHandler(Dictionary<string, object> menuItems)
        {
            
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only right clicks act, and only when a helper exists to supply the menu.
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                if (windowHelper != null)
                {
                    // Any previous menu is destroyed first, so each window keeps at most one open.
                    if (rightClickMenuCurrent != null) Destroy(rightClickMenuCurrent.gameObject);
                    Dictionary<string, object> data = windowHelper.getMenuData();
                    // A null or empty result shows no menu.
                    if (data != null && data.Count > 0)
                    {
                        rightClickMenuCurrent = Instantiate(rightClickMenuTemplate.gameObject, content.transform).GetComponent<MenuController>();
                        // Created under content, then moved to the template's parent with its
                        // world position kept.
                        rightClickMenuCurrent.transform.SetParent(rightClickMenuTemplate.transform.parent);
                        rightClickMenuCurrent.gameObject.SetActive(true);
                        // Built as a root menu at the click position, with no owning item.
                        rightClickMenuCurrent.init(windowHelper.getMenuData(), null, rightClickMenuTemplate.gameObject, eventData, true);
                    }
                    
                }
            }
        }

        public void setMoveCallback(Action<WindowController> moveCallback)
        {
            // Replaces any earlier callback; passing null clears it.
            this.moveCallback = moveCallback;
        }

        public void menuOptionSelected(object selectedOption)
        {
            // Reached from a leaf item of the open menu; the menu is hidden, not destroyed, until
            // the next right click destroys it.
            rightClickMenuCurrent.gameObject.SetActive(false);
            windowHelper.menuOptionSelected(selectedOption);
        }
    }
}
