/*
 * Drives the example scene through numbered steps, each reaching into the toolkit the way the host
 * would. It calls public window, menu, dock, connector and file dialog members, delivers pointer
 * events made by Scene.pointerAt, and steps Frame where per-frame work or end-of-frame removal
 * must run before a result is read. All steps share one Scene and one editor window with a
 * WindowHelper attached. From step 10 on they also share one FileRequester and one file dialog
 * that each step initialises again. Later steps depend on state left by earlier ones, such as the
 * editor's geometry and its last right-click menu, and the private helpers only print or look up
 * items.
 */
using JALNERO.Editors.UI.Files;
using JALNERO.UI.WindowTools.Connectors;
using JALNERO.UI.WindowTools.Dock;
using JALNERO.UI.WindowTools.Helpers;
using JALNERO.UI.WindowTools.Menu;
using JALNERO.UI.WindowTools.Window;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Desktop
{
    /// <summary>
    /// Plays the toolkit's jobs on the example scene as a user would, stepping frames and
    /// delivering pointer events as the engine would, and prints what each step gives.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The folder comes from the first argument, else the working directory, and is made
            // absolute so that full paths are printed and passed to the dialog.
            string folder = Path.GetFullPath(args.Length > 0 ? args[0] : ".");
            Scene scene = new Scene();
            WindowController root = scene.rootWindow;
            WindowController editor = scene.editorWindow;
            WindowHelper helper = new WindowHelper();
            editor.SetWindowHelper(helper);

            Console.WriteLine("1. init: the windows under the root window");
            scene.manager.init();
            // The frame step lets per-frame work started by init run before the windows are
            // listed.
            Frame.step();
            printWindows(root);

            Console.WriteLine("2. create, find and destroy windows");
            WindowController created = root.CreateWindow(true, true, true, true, false);
            // CreateWindow is given the log window, which Scene marks startMinimised; this copy is
            // destroyed again below.
            WindowController copy = root.CreateWindow(scene.logWindow);
            created.restore();
            printWindows(root);
            Console.WriteLine("  getByConfigurationId(\"editor\"): " + root.getByConfigurationId("editor")?.windowTitle + ", (\"none\"): " + (root.getByConfigurationId("none") == null ? "null" : "found"));
            root.DestroyWindow(copy);
            // A frame is stepped before counting so that anything removed at the end of the frame
            // no longer shows in the window and dock item counts.
            Frame.step();
            Console.WriteLine("  after DestroyWindow of the copy: " + root.childWindows.Count + " windows, " + root.dockController.dockItems.Count + " dock items");

            Console.WriteLine("3. configure the editor window");
            editor.SetConfiguration(true, true, true, true, false);
            editor.SetTitle("Editor (map.json)");
            editor.SetIcon(new Sprite { name = "map icon" });
            // The background is set to null; the printout below shows whether the background
            // object stays shown.
            editor.SetWindowBackground(null);
            editor.SetSize(new Vector2(500, 320));
            // Positions are measured from the parent's top-left with the window's pivot at its
            // bottom-left. So y -600 with height 320 puts the bottom edge 600 units and the top
            // edge 280 units below the top of the root window's content.
            editor.SetPosition(new Vector2(200, -600));
            editor.SetEnabledScroll(false, true);
            editor.SetGrid(true);
            Console.WriteLine("  title: " + editor.titleBarText.text + ", dock label: " + root.dockController.dockItems[editor].label.text);
            Console.WriteLine("  icon shown: " + editor.windowIcon.gameObject.activeSelf + ", background shown: " + editor.windowBg.gameObject.activeSelf);
            Console.WriteLine("  size: " + editor.getRectTransform().sizeDelta + ", position: " + editor.GetPosition() + ", world rect: " + editor.getWindowWorldRect());

            Console.WriteLine("4. drag the editor window by its title bar");
            editor.setMoveCallback(w => Console.WriteLine("  move callback: " + w.windowTitle + " at " + w.GetPosition()));
            TitlebarController titleBar = editor.titleBar.GetComponent<TitlebarController>();
            // The pointer goes from (250, 470) to (400, 370), a delta of (150, -100).
            // pixelPerfect, which Scene turned on, is printed between the two.
            titleBar.OnBeginDrag(Scene.pointerAt(250, 470));
            Console.WriteLine("  pixel perfect while dragging: " + scene.canvas.pixelPerfect);
            titleBar.OnDrag(Scene.pointerAt(400, 370));
            Console.WriteLine("  world rect: " + editor.getWindowWorldRect());
            // x -300 lies left of the 1920-wide screen set up by Scene, so the printed rect shows
            // where the window ends up when the pointer leaves the screen.
            titleBar.OnDrag(Scene.pointerAt(-300, 370));
            Console.WriteLine("  pointer left of the screen, world rect: " + editor.getWindowWorldRect());
            titleBar.OnEndDrag(Scene.pointerAt(-300, 370));
            Console.WriteLine("  pixel perfect after: " + scene.canvas.pixelPerfect);

            Console.WriteLine("5. resize it by its top right corner, then shrink it past minimumSize");
            Rect rect = editor.getWindowWorldRect();
            // The press lands 5 units inside the top right corner. The next pointer sits at width
            // + 95 and height + 45 from the rect's origin, a move of (100, 50) from the press.
            editor.OnBeginBorderDrag(Scene.pointerAt(rect.x + rect.width - 5, rect.y + rect.height - 5));
            editor.OnBorderDrag(Scene.pointerAt(rect.x + rect.width + 95, rect.y + rect.height + 45));
            Console.WriteLine("  world rect: " + editor.getWindowWorldRect());
            // This pointer is 500 units left of and below the rect's bottom-left corner, far past
            // any positive size, so the printed rect shows the smallest size the window keeps.
            editor.OnBorderDrag(Scene.pointerAt(rect.x - 500, rect.y - 500));
            editor.OnEndBorderDrag(null);
            Console.WriteLine("  world rect: " + editor.getWindowWorldRect());

            Console.WriteLine("6. minimise, maximise and the dock");
            // Each title bar button is driven through the controller that Scene put on the
            // button's object.
            editor.maximiseButton.GetComponent<MaximiseButtonController>().OnClick();
            Console.WriteLine("  maximised, world rect: " + editor.getWindowWorldRect() + ", root scroll area: " + root.getScrollWorldRect());
            editor.minimiseButton.GetComponent<MinimiseButtonController>().OnClick();
            Console.WriteLine("  minimised, shown: " + editor.gameObject.activeSelf);
            DockItem dockItem = root.dockController.dockItems[editor];
            // Each dock click gets a pointer at (0, 0); the shown state is printed after the first
            // two clicks only.
            dockItem.OnPointerClick(Scene.pointerAt(0, 0));
            Console.WriteLine("  dock click, shown: " + editor.gameObject.activeSelf);
            dockItem.OnPointerClick(Scene.pointerAt(0, 0));
            Console.WriteLine("  dock click, shown: " + editor.gameObject.activeSelf);
            dockItem.OnPointerClick(Scene.pointerAt(0, 0));
            // After the unprinted third click, size and position are reset to the values Scene
            // created the editor with, 400x300 at (200, -500), so later steps start from that
            // geometry.
            editor.SetSize(new Vector2(400, 300));
            editor.SetPosition(new Vector2(200, -500));

            Console.WriteLine("7. right-click menu");
            // The right click over the editor is followed by reading rightClickMenuCurrent, the
            // menu it opened.
            editor.OnPointerClick(Scene.pointerAt(300, 500, PointerEventData.InputButton.Right));
            MenuController menu = editor.rightClickMenuCurrent;
            printMenu(menu, "  ");
            // findItem looks only at direct children, so each submenu is searched after hovering
            // the item that owns it.
            MenuItemController file = findItem(menu, "File");
            file.OnPointerEnter(null);
            Console.WriteLine("  hovering File shows its submenu: " + file.submenu.GetComponent<Canvas>().enabled);
            MenuItemController recent = findItem(file.submenu, "Recent");
            recent.OnPointerEnter(null);
            MenuItemController leaf = findItem(recent.submenu, "a.json");
            Vector3 leafPosition = leaf.transform.position;
            // The mouse is placed 10 right of and 10 below the item's top-left pivot, inside the
            // 160x25 item that Scene defines. The press is stepped as a frame before the click is
            // delivered. A per-frame check like MenuVisibilityCtrl's therefore sees the press with
            // the mouse over a shown menu Canvas and does not hide the menu before the item gets
            // the click.
            Scene.pointerAt(leafPosition.x + 10, leafPosition.y - 10);
            Input.pressMouseButton(0);
            Frame.step();
            leaf.OnPointerClick(Scene.pointerAt(leafPosition.x + 10, leafPosition.y - 10));
            Console.WriteLine("  menu shown after the click: " + menu.gameObject.activeSelf);
            // A new menu is opened near (300, 500). The mouse then moves to (1500, 100), well away
            // from it, and a left press is stepped so that a click-away check can run. Hiding is
            // read from the menu's Canvas being disabled.
            editor.OnPointerClick(Scene.pointerAt(300, 500, PointerEventData.InputButton.Right));
            Scene.pointerAt(1500, 100);
            Input.pressMouseButton(0);
            Frame.step();
            Console.WriteLine("  a click away hides the new menu: " + !editor.rightClickMenuCurrent.GetComponent<Canvas>().enabled);

            Console.WriteLine("8. connector lines between the editor and the log window");
            // The log window starts minimised in Scene, so it is restored before a connector is
            // drawn to it.
            scene.logWindow.restore();
            ConnectorItem line = scene.connectorManager.createConnector(editor.getRectTransform(), scene.logWindow.getRectTransform());
            // Points are read only after a frame step, and again after the editor moves 100 units
            // left, to show the line following its ends.
            Frame.step();
            Console.WriteLine("  points: " + string.Join(" ", line.lineRenderer.Points));
            editor.SetPosition(new Vector2(100, -500));
            Frame.step();
            Console.WriteLine("  after moving the editor: " + string.Join(" ", line.lineRenderer.Points));
            scene.connectorManager.removeAllConnectors();
            Frame.step();
            // Unity's == returns true for a destroyed object, so this prints whether the frame
            // step destroyed the connector.
            Console.WriteLine("  after removeAllConnectors, line gone: " + (line == null));

            Console.WriteLine("9. height helpers");
            // Reuses the menu last opened in step 7.
            MenuController last = editor.rightClickMenuCurrent;
            Console.WriteLine("  menu height, fitted to its content: " + ((RectTransform)last.transform).sizeDelta.y);
            // The engine's layout would grow the menu's content with its items; the stand-in has none.
            last.menuScrollRectAutoHeight.scrollrect.content.sizeDelta = new Vector2(160, 2000);
            // The content is now 2000 high, more than the 1080-high screen; the frame step lets
            // the height helper refit before the height is read.
            Frame.step();
            Console.WriteLine("  with 2000 units of items, kept on the screen: " + ((RectTransform)last.transform).sizeDelta.y);

            Console.WriteLine("10. load a file from " + folder);
            FileRequester requester = new FileRequester();
            LoadBoxController box = scene.loadBox;
            box.init("Load", folder, requester, "*", null, LoadBoxController.FileboxMode.LoadFile, true, null, LoadBoxController.SortMode.Name, LoadBoxController.SortOrder.Asc, true, true);
            printRows(box);
            // The engine's layout would size the list's content to its rows; the stand-in has none.
            scene.loadBoxStretch.scrollrect.content.sizeDelta = new Vector2(800, box.fileItems.Count * 30);
            // The content is sized to the row count times 30, the height of Scene's row template.
            // The frame step then lets ScrollRectStretch set the list's minHeight from it.
            Frame.step();
            Console.WriteLine("  list height set by ScrollRectStretch: " + scene.loadBoxStretch.scrollRectLayout.minHeight);
            box.loadFileSubmit();
            Console.WriteLine("  submit with nothing selected, box open: " + box.loadBox.activeSelf);
            // A row with a FileInfo is a file, not a folder. When the folder holds no files, no
            // row is found and the load is skipped.
            FileItem firstFile = box.fileItems.Find(row => row.fileInfo != null);
            if (firstFile != null)
            {
                firstFile.onClick();
                box.loadFileSubmit();
                Console.WriteLine("  box open after loading: " + box.loadBox.activeSelf);
            }

            Console.WriteLine("11. save a file");
            box.init("Save", folder, requester, "*.json", null, LoadBoxController.FileboxMode.SaveFile);
            // saveFileSubmit works from this typed name, and the requester prints what it is
            // handed.
            box.saveFilename.text = "map";
            box.saveFileSubmit();

            Console.WriteLine("12. pick a folder");
            box.init("Pick a folder", folder, requester, "*", null, LoadBoxController.FileboxMode.LoadFolder, true);
            printRows(box);
            // In folder mode the first row is clicked and submitted; the requester prints the
            // folder it receives.
            FileItem back = box.fileItems[0];
            back.onClick();
            box.loadFileSubmit();

            Console.WriteLine("13. navigate: the parent folder through \"..\", then a shortcut");
            Dictionary<string, string> shortcuts = new Dictionary<string, string> { { "Start", folder } };
            box.init("Load", folder, requester, "*", shortcuts, LoadBoxController.FileboxMode.LoadFile, true);
            // The first row is clicked twice, which the step heading counts as going up through
            // the ".." row; the folder and row count are then printed.
            box.fileItems[0].onClick();
            box.fileItems[0].onClick();
            Console.WriteLine("  now in " + box.currentFolder + ", " + box.fileItems.Count + " rows");
            // The only shortcut maps "Start" to the starting folder, so the printed folder can be
            // compared with the start.
            box.folderShortCutItems[0].onClick();
            Console.WriteLine("  shortcut " + box.folderShortCutItems[0].filenameText.text + " opens " + box.currentFolder);

            Console.WriteLine("14. browse an asset bundle");
            // Of the five entries, only one.json and two.txt sit directly in data/levels with an
            // extension in the "json, txt" filter. skip.png has another extension, readme.txt lies
            // one level up, and three.json lies one level down.
            AssetBundle bundle = new AssetBundle("data/levels/one.json", "data/levels/two.txt", "data/levels/skip.png", "data/readme.txt", "data/levels/deep/three.json");
            box.init("Bundle", "data/levels", requester, "json, txt", null, LoadBoxController.FileboxMode.LoadFile, true, bundle);
            printRows(box);
            box.fileItems.Find(row => row.assetBundleFileInfo != null).onClick();

            Console.WriteLine("15. cancel");
            box.init("Load", folder, requester);
            // The first cancel runs with a callback set. The dialog is then initialised again and
            // cancelled with none set, and the printout shows whether the box stays open.
            box.setCancelCallback(() => Console.WriteLine("  cancel callback"));
            box.cancel();
            box.init("Load", folder, requester);
            box.cancel();
            Console.WriteLine("  without a callback, box open: " + box.loadBox.activeSelf);

            Console.WriteLine("1. init again puts the windows back");
            // init runs again after all the changes above, and its result is listed the same way
            // as in step 1.
            scene.manager.init();
            Frame.step();
            printWindows(root);
        }

        /// <summary>
        /// Lists every child of the root with its shown state, position and size, and its dock
        /// label. Windows missing from the dock's dictionary get "no dock item" instead.
        /// </summary>
        private static void printWindows(WindowController root)
        {
            foreach (WindowController w in root.childWindows)
            {
                DockItem dockItem;
                string dock = root.dockController.dockItems.TryGetValue(w, out dockItem) ? "dock item \"" + dockItem.label.text + "\"" : "no dock item";
                Console.WriteLine("  " + w.windowTitle + ": shown " + w.gameObject.activeSelf + ", " + dock + ", position " + w.GetPosition() + ", size " + w.getRectTransform().sizeDelta);
            }
        }

        /// <summary>
        /// Walks the menu's content depth first and skips inactive children. Items with a submenu
        /// are marked with "&gt;", and the submenu is listed two spaces deeper.
        /// </summary>
        private static void printMenu(MenuController menu, string indent)
        {
            for (int i = 0; i < menu.content.childCount; i++)
            {
                MenuItemController item = menu.content.GetChild(i).GetComponent<MenuItemController>();
                if (!item.gameObject.activeSelf) continue;
                Console.WriteLine(indent + item.getName() + (item.submenu != null ? " >" : ""));
                if (item.submenu != null) printMenu(item.submenu, indent + "  ");
            }
        }

        /// <summary>
        /// Returns the first active direct child whose name matches exactly, or null; submenus are
        /// not searched.
        /// </summary>
        private static MenuItemController findItem(MenuController menu, string name)
        {
            for (int i = 0; i < menu.content.childCount; i++)
            {
                MenuItemController item = menu.content.GetChild(i).GetComponent<MenuItemController>();
                if (item.gameObject.activeSelf && item.getName() == name) return item;
            }
            return null;
        }

        /// <summary>
        /// Prints each row's name, adding its date only when the date text is non-empty.
        /// </summary>
        private static void printRows(LoadBoxController box)
        {
            foreach (FileItem row in box.fileItems)
            {
                Console.WriteLine("  " + row.filenameText.text + (row.dateText.text != "" ? "  " + row.dateText.text : ""));
            }
        }
    }
}
