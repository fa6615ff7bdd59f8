/*
 * Builds the example's object tree in code and exposes the parts Program drives as public fields.
 * Every object is made by create, which sets parent, pivot, size and a position measured from the
 * parent's top-left, so all numbers below are canvas units on a 1920x1080 screen. Windows nest
 * under the root window's content. Each window, each menu and the file dialog get template objects
 * that their controllers hold. pointerAt also moves Input.mousePosition, which per-frame checks
 * such as MenuVisibilityCtrl read instead of event data.
 */
using JALNERO.Editors.UI.Files;
using JALNERO.UI.Animation;
using JALNERO.UI.WindowTools;
using JALNERO.UI.WindowTools.Connectors;
using JALNERO.UI.WindowTools.Dock;
using JALNERO.UI.WindowTools.Helpers;
using JALNERO.UI.WindowTools.Menu;
using JALNERO.UI.WindowTools.Window;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Desktop
{
    /// <summary>
    /// Builds in code what the scene and its prefabs would hold: a 1920x1080 canvas with the
    /// window manager (root window, window template, an editor window, a minimised log window),
    /// a connector manager and the file dialog. Everything is wired while inactive, then
    /// activated, so each Awake finds its references.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// Height of every title bar. The scroll area starts this far below a window's top, so a
        /// 400x300 window gets a 400x270 scroll area at y -30.
        /// </summary>
        public const float titleHeight = 30;

        public Canvas canvas;
        public GBWindowManager manager;
        public WindowController rootWindow;
        public WindowController windowTemplate;
        public WindowController editorWindow;
        public WindowController logWindow;
        public ConnectorManager connectorManager;
        public LoadBoxController loadBox;
        public ScrollRectStretch loadBoxStretch;

        public Scene()
        {
            // The screen is given the canvas's size; Program places off-screen pointers, such as x
            // -300, against these bounds.
            Screen.width = 1920;
            Screen.height = 1080;
            GameObject canvasObject = new GameObject("Canvas");
            canvasObject.SetActive(false);
            RectTransform canvasTransform = (RectTransform)canvasObject.transform;
            // A zero pivot makes the canvas's bottom-left corner its origin.
            canvasTransform.pivot = Vector2.zero;
            canvasTransform.sizeDelta = new Vector2(1920, 1080);
            canvas = canvasObject.AddComponent<Canvas>();
            canvasObject.AddComponent<CanvasScaler>();

            // The manager's top-left pivot sits at the canvas's top-left, and the manager takes
            // the whole canvas size.
            manager = create("WindowManager", canvasTransform, new Vector2(0, 1), Vector2.zero, canvasTransform.sizeDelta).AddComponent<GBWindowManager>();
            manager.pixelPerfectCanvas = canvas;
            // The canvas starts pixel perfect; Program prints this flag during and after a
            // title-bar drag.
            canvas.pixelPerfect = true;
            // The root window's bottom-left pivot is placed 1080 below the manager's top-left, so
            // it meets the manager's bottom-left and the root window covers the whole canvas.
            rootWindow = createWindow("Desktop", manager.transform, new Vector2(0, -1080), canvasTransform.sizeDelta);
            manager.rootWindow = rootWindow;
            windowTemplate = createWindow("New window", rootWindow.content.transform, new Vector2(100, -100), new Vector2(300, 200));
            // The template is built like any other window under the root's content, then marked as
            // a template and handed to the manager.
            windowTemplate.isTemplate = true;
            manager.windowTemplate = windowTemplate;
            editorWindow = createWindow("Editor", rootWindow.content.transform, new Vector2(200, -500), new Vector2(400, 300));
            // Program's getByConfigurationId("editor") looks up this id.
            editorWindow.configurationId = "editor";
            // The chained assignment sets all five flags to true.
            editorWindow.titleBarOn = editorWindow.resizableOn = editorWindow.minimiseButtonOn = editorWindow.maximiseButtonOn = editorWindow.dockOn = true;
            logWindow = createWindow("Log", rootWindow.content.transform, new Vector2(700, -400), new Vector2(300, 200));
            logWindow.configurationId = "log";
            // Program restores the log window before drawing a connector to it.
            logWindow.startMinimised = true;

            // The connector manager lives in the root's content, next to the windows it links, and
            // takes that content as its own.
            connectorManager = create("Connectors", rootWindow.content.transform, new Vector2(0, 1), Vector2.zero, Vector2.zero).AddComponent<ConnectorManager>();
            connectorManager.content = (RectTransform)rootWindow.content.transform;
            GameObject connector = create("Connector", connectorManager.transform, new Vector2(0, 1), Vector2.zero, Vector2.zero);
            // The template connector gets a reference to its own RectTransform and a
            // UILineRenderer, whose Points Program prints.
            connectorManager.connectorTemplate = connector.AddComponent<ConnectorItem>();
            connectorManager.connectorTemplate.myTransform = (RectTransform)connector.transform;
            connectorManager.connectorTemplate.lineRenderer = connector.AddComponent<UILineRenderer>();

            createLoadBox(canvasTransform);
            canvasObject.SetActive(true);
        }

        /// <summary>
        /// Takes the scene away at the end of the frame.
        /// </summary>
        public void destroy()
        {
            // Stepping the frame after Destroy lets the end-of-frame removal happen before destroy
            // returns.
            Object.Destroy(canvas.gameObject);
            Frame.step();
        }

        /// <summary>
        /// The host's part of a pointer event: the mouse is put at x, y and the event data that
        /// the event system would hand to the handlers is made.
        /// </summary>
        public static PointerEventData pointerAt(float x, float y, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            // The event system's data alone would not move the mouse, and per-frame code reads
            // Input.mousePosition. Program calls this without using the result just to move the
            // mouse before a press.
            Input.mousePosition = new Vector3(x, y, 0);
            return new PointerEventData { position = new Vector2(x, y), button = button };
        }

        /// <summary>
        /// An object under parent, its pivot placed at position from the parent's top-left corner.
        /// </summary>
        public static GameObject create(string name, Transform parent, Vector2 pivot, Vector2 position, Vector2 size)
        {
            GameObject go = new GameObject(name);
            RectTransform rt = (RectTransform)go.transform;
            // Passing false keeps the local values rather than the world position. Parenting first
            // makes the pivot, size and position below apply relative to the new parent.
            rt.SetParent(parent, false);
            rt.pivot = pivot;
            rt.sizeDelta = size;
            rt.anchoredPosition = position;
            return go;
        }

        /// <summary>
        /// Makes a zero-sized object with its top-left pivot at the parent's top-left and adds one
        /// component to it.
        /// </summary>
        private static T createWith<T>(string name, Transform parent) where T : Component, new()
        {
            return create(name, parent, new Vector2(0, 1), Vector2.zero, Vector2.zero).AddComponent<T>();
        }

        /// <summary>
        /// A window as its prefab holds it: title bar with title and buttons, icon, background,
        /// borders, a scroll area below the title bar, its dock and its right-click menu template.
        /// </summary>
        public static WindowController createWindow(string title, Transform parent, Vector2 position, Vector2 size)
        {
            // Unlike its parts, a window's pivot is its bottom-left, so position places that
            // corner. The editor at (200, -500) with size 400x300 spans from 500 to 200 units
            // below the parent's top-left.
            GameObject go = create(title, parent, Vector2.zero, position, size);
            WindowController window = go.AddComponent<WindowController>();
            window.windowTitle = title;

            // The title bar spans the full width, titleHeight high, at the window's top-left.
            window.titleBar = create("TitleBar", go.transform, new Vector2(0, 1), Vector2.zero, new Vector2(size.x, titleHeight));
            window.titleBar.AddComponent<TitlebarController>().windowController = window;
            window.titleBarText = createWith<TextMeshProUGUI>("Title", window.titleBar.transform);
            window.titleBarText.text = title;
            // Each title bar button pairs its controller with a Button on the same object, and the
            // controller points back at the window.
            MinimiseButtonController minimise = createWith<MinimiseButtonController>("Minimise", window.titleBar.transform);
            minimise.gameObject.AddComponent<Button>();
            minimise.forWindow = window;
            window.minimiseButton = minimise.gameObject;
            MaximiseButtonController maximise = createWith<MaximiseButtonController>("Maximise", window.titleBar.transform);
            maximise.gameObject.AddComponent<Button>();
            maximise.forWindow = window;
            window.maximiseButton = maximise.gameObject;
            window.windowIcon = createWith<Image>("Icon", window.titleBar.transform);
            window.windowBg = createWith<Image>("Background", go.transform);
            // Both border objects cover the whole window.
            window.resizeBorder = create("ResizeBorder", go.transform, new Vector2(0, 1), Vector2.zero, size);
            window.noResizeBorder = create("NoResizeBorder", go.transform, new Vector2(0, 1), Vector2.zero, size);

            Vector2 scrollSize = new Vector2(size.x, size.y - titleHeight);
            // The scroll area, its viewport and its content all take the window's size less the
            // title bar. A 400x300 window gives 400x270 for each, placed 30 below the top.
            window.scrollRect = create("Scroll", go.transform, new Vector2(0, 1), new Vector2(0, -titleHeight), scrollSize).AddComponent<GBScrollRect>();
            window.scrollRect.viewport = (RectTransform)create("Viewport", window.scrollRect.transform, new Vector2(0, 1), Vector2.zero, scrollSize).transform;
            window.content = create("Content", window.scrollRect.viewport, new Vector2(0, 1), Vector2.zero, scrollSize);
            // A disabled layout group arranges nothing, so child windows placed in the content
            // keep their own positions instead of being stacked.
            window.content.AddComponent<VerticalLayoutGroup>().enabled = false;
            window.scrollRect.content = (RectTransform)window.content.transform;

            // The dock has a bottom-left pivot at y -size.y, so the 20-high dock fills the bottom
            // 20 units of the window across its full width.
            window.dockController = create("Dock", go.transform, Vector2.zero, new Vector2(0, -size.y), new Vector2(size.x, 20)).AddComponent<DockController>();
            DockItem dockItem = createWith<DockItem>("DockItem", window.dockController.transform);
            dockItem.label = createWith<Text>("Label", dockItem.transform);
            // The dock item template is inactive; Program finds each window's own item through the
            // dock's dockItems dictionary.
            dockItem.gameObject.SetActive(false);
            window.dockController.dockItemTemplate = dockItem;

            // Every window gets its own right-click menu template, wired back to that window.
            window.rightClickMenuTemplate = createMenu(go.transform, window);
            return window;
        }

        /// <summary>
        /// The right-click menu prefab: its Canvas, layout groups, a scroll area that the menu
        /// fits to, and an item template with label and Button.
        /// </summary>
        private static MenuController createMenu(Transform parent, WindowController window)
        {
            Vector2 size = new Vector2(160, 100);
            GameObject go = create("Menu", parent, new Vector2(0, 1), Vector2.zero, size);
            // The Canvas on the menu root is what MenuVisibilityCtrl tests for mouse-over and
            // disables when hiding via Canvas; Program reads it to tell a shown menu from a hidden
            // one.
            go.AddComponent<Canvas>();
            MenuController menu = go.AddComponent<MenuController>();
            menu.windowController = window;
            menu.vlg = go.AddComponent<VerticalLayoutGroup>();
            menu.vlg.padding = new RectOffset { left = 4, right = 4 };
            GBScrollRect scroll = create("Scroll", go.transform, new Vector2(0, 1), Vector2.zero, size).AddComponent<GBScrollRect>();
            scroll.viewport = (RectTransform)create("Viewport", scroll.transform, new Vector2(0, 1), Vector2.zero, size).transform;
            scroll.content = (RectTransform)create("Content", scroll.viewport, new Vector2(0, 1), Vector2.zero, size).transform;
            menu.content = scroll.content;
            menu.innerVlg = scroll.content.gameObject.AddComponent<VerticalLayoutGroup>();
            // The auto-height helper sits on the menu root and is given the inner scroll; in step
            // 9 Program grows that scroll's content and reads the menu's height.
            menu.menuScrollRectAutoHeight = go.AddComponent<MenuScrollRectAutoHeight>();
            menu.menuScrollRectAutoHeight.scrollrect = scroll;
            // The 160x25 item template sits in the scroll content. UIController.createFromTemplate
            // with keepParent set clones under the template's parent, which here is that content.
            GameObject item = create("Item", scroll.content, new Vector2(0, 1), Vector2.zero, new Vector2(size.x, 25));
            menu.menuItemTemplate = item.AddComponent<MenuItemController>();
            item.AddComponent<Button>();
            menu.menuItemTemplate.label = createWith<Text>("Label", item.transform);
            return menu;
        }

        /// <summary>
        /// The file dialog prefab: the box with title, folder shortcut bar, a list of file rows
        /// that stretches to its content, and the save and load name containers.
        /// </summary>
        private void createLoadBox(Transform parent)
        {
            loadBox = createWith<LoadBoxController>("FileDialog", parent);
            // The dialog object sits at the canvas's top-left, and the 800x700 box starts 560
            // right of it and 100 below the top. The box therefore spans x 560 to 1360, leaving
            // 560 on each side of the 1920-wide canvas.
            GameObject box = create("Box", loadBox.transform, new Vector2(0, 1), new Vector2(560, -100), new Vector2(800, 700));
            loadBox.loadBox = box;
            loadBox.fileRequesterTitle = createWith<TextMeshProUGUI>("Title", box.transform);
            loadBox.folderIcon = new Sprite { name = "folder" };

            // The 40-high shortcut bar starts 40 below the box's top and holds the shortcut
            // template.
            loadBox.folderShortCutContainer = create("Shortcuts", box.transform, new Vector2(0, 1), new Vector2(0, -40), new Vector2(800, 40));
            loadBox.folderShortCutTemplate = createWith<FolderShortCut>("Shortcut", loadBox.folderShortCutContainer.transform);
            loadBox.folderShortCutTemplate.filenameText = createWith<TextMeshProUGUI>("Name", loadBox.folderShortCutTemplate.transform);

            // The file list is 800x500 and starts 80 below the box's top. Its content starts at
            // height 0 until it is sized to the rows.
            GBScrollRect list = create("List", box.transform, new Vector2(0, 1), new Vector2(0, -80), new Vector2(800, 500)).AddComponent<GBScrollRect>();
            list.viewport = (RectTransform)create("Viewport", list.transform, new Vector2(0, 1), Vector2.zero, new Vector2(800, 500)).transform;
            list.content = (RectTransform)create("Content", list.viewport, new Vector2(0, 1), Vector2.zero, new Vector2(800, 0)).transform;
            list.content.gameObject.AddComponent<VerticalLayoutGroup>();
            // ScrollRectStretch sits on the box and is given the list, the list's LayoutElement
            // and a 20-unit bottom margin. Program reads the LayoutElement's minHeight after
            // sizing the content.
            loadBoxStretch = box.AddComponent<ScrollRectStretch>();
            loadBoxStretch.scrollrect = list;
            loadBoxStretch.scrollRectLayout = list.gameObject.AddComponent<LayoutElement>();
            loadBoxStretch.marginBottom = 20;

            // Each row template is 800x30, the row height that Program multiplies by the row
            // count.
            loadBox.fileItemTemplate = create("Row", list.content, new Vector2(0, 1), Vector2.zero, new Vector2(800, 30)).AddComponent<FileItem>();
            // The name label carries a TextPrinter on the same object, so the row's filenameText
            // reads and writes the TextMeshProUGUI text there.
            loadBox.fileItemTemplate.filenameText = createWith<TextMeshProUGUI>("Name", loadBox.fileItemTemplate.transform).gameObject.AddComponent<TextPrinter>();
            loadBox.fileItemTemplate.dateText = createWith<TextMeshProUGUI>("Date", loadBox.fileItemTemplate.transform);
            loadBox.fileItemTemplate.icon = createWith<Image>("Icon", loadBox.fileItemTemplate.transform);

            // The save and load name containers share one place, 600 below the box's top, within
            // the box's last 100 units.
            loadBox.filenameContainer = create("SaveName", box.transform, new Vector2(0, 1), new Vector2(0, -600), new Vector2(800, 40));
            loadBox.saveFilename = createWith<TMP_InputField>("Input", loadBox.filenameContainer.transform);
            loadBox.filenameLoadContainer = create("LoadName", box.transform, new Vector2(0, 1), new Vector2(0, -600), new Vector2(800, 40));
        }
    }
}
