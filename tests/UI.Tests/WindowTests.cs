/*
 * Checks how the window manager and WindowController set up, create, configure, drag, resize,
 * minimise and maximise windows inside a root window whose dock lists its children. The
 * constructor runs manager init, which records each window's starting state. A second init puts
 * those states back and removes windows created since. Drags call the begin, drag and end handlers
 * in that order with synthetic pointer events. Results are read through getWindowWorldRect.
 */
using Desktop;
using JALNERO.UI.WindowTools.Helpers;
using JALNERO.UI.WindowTools.Window;
using UnityEngine;
using Xunit;

namespace UI.Tests
{
    /// <summary>
    /// Jobs 1 to 6: set up and reset, create and destroy, configure, drag, resize, minimise and
    /// maximise windows.
    /// </summary>
    public class WindowTests : SceneTest
    {
        private WindowController root;
        private WindowController editor;

        /// <summary>
        /// A new instance for each test gives every test a fresh scene with the manager already
        /// initialised.
        /// </summary>
        public WindowTests()
        {
            root = scene.rootWindow;
            editor = scene.editorWindow;
            scene.manager.init();
        }

        [Fact]
        public void initRecordsTheWindowsAndASecondInitPutsThemBack()
        {
            // After init the editor is shown and the log window hidden. The template is hidden and
            // kept out of the dock, which labels each other window with its title.
            Assert.True(editor.gameObject.activeSelf);
            Assert.False(scene.logWindow.gameObject.activeSelf);
            Assert.False(scene.windowTemplate.gameObject.activeSelf);
            Assert.Equal("Editor", root.dockController.dockItems[editor].label.text);
            Assert.True(root.dockController.dockItems.ContainsKey(scene.logWindow));
            Assert.False(root.dockController.dockItems.ContainsKey(scene.windowTemplate));

            // Position, size and visibility are changed and a window is added before the second
            // init. That init brings everything back to the recorded state. The created window is
            // destroyed by the next frame, and the dock is back to two entries.
            editor.SetPosition(new Vector2(10, -900));
            editor.SetSize(new Vector2(600, 500));
            editor.minimise();
            scene.logWindow.restore();
            WindowController created = root.CreateWindow(true, true, true, true, false);
            scene.manager.init();
            Frame.step();

            Assert.Equal(new Vector2(200, -500), editor.GetPosition());
            Assert.Equal(new Vector2(400, 300), editor.getRectTransform().sizeDelta);
            Assert.True(editor.gameObject.activeSelf);
            Assert.False(scene.logWindow.gameObject.activeSelf);
            Assert.True(created == null);
            Assert.DoesNotContain(created, root.childWindows);
            Assert.Equal(2, root.dockController.dockItems.Count);
        }

        [Fact]
        public void createFindAndDestroyWindows()
        {
            // A created window goes into the root's content and takes the root as its parent. Its
            // flags give it no title bar but a resize border, and its dock entry is named 'New
            // window'.
            WindowController created = root.CreateWindow(false, true, false, true, false);
            // Creating from an existing window copies it, so its dock entry takes the title 'Log'.
            WindowController copy = root.CreateWindow(scene.logWindow);

            Assert.Same(root.content.transform, created.transform.parent);
            Assert.Same(root, created.parentWindow);
            Assert.False(created.isTemplate);
            Assert.False(created.titleBar.activeSelf);
            Assert.True(created.resizeBorder.activeSelf);
            Assert.Equal("New window", root.dockController.dockItems[created].label.text);
            Assert.Equal("Log", root.dockController.dockItems[copy].label.text);
            // getByConfigurationId returns the window with that id, or null for an unknown id.
            Assert.Same(editor, root.getByConfigurationId("editor"));
            Assert.Null(root.getByConfigurationId("none"));

            // DestroyWindow takes the window out of childWindows and the dock at once, and the
            // object is gone by the next frame; the original log window still answers to 'log'.
            root.DestroyWindow(copy);
            Frame.step();
            Assert.True(copy == null);
            Assert.DoesNotContain(copy, root.childWindows);
            Assert.False(root.dockController.dockItems.ContainsKey(copy));
            Assert.Same(scene.logWindow, root.getByConfigurationId("log"));
        }

        [Fact]
        public void configureAWindow()
        {
            // With every flag off but the last, the window has no title bar, the non-resizing
            // border instead of the resize one, and no minimise button or dock; its auto-height
            // helper is tied to its own scroll rect.
            editor.SetConfiguration(false, false, false, false, true);
            Assert.False(editor.titleBar.activeSelf);
            Assert.False(editor.resizeBorder.activeSelf);
            Assert.True(editor.noResizeBorder.activeSelf);
            Assert.False(editor.minimiseButton.activeSelf);
            Assert.False(editor.dockController.gameObject.activeSelf);
            Assert.Same(editor.scrollRect, editor.GetComponent<MenuScrollRectAutoHeight>().scrollrect);

            editor.SetTitle("Map");
            Assert.Equal("Map", editor.titleBarText.text);
            Assert.Equal("Map", root.dockController.dockItems[editor].label.text);

            Sprite icon = new Sprite();
            editor.SetIcon(icon);
            Assert.Same(icon, editor.windowIcon.sprite);
            Assert.True(editor.windowIcon.gameObject.activeSelf);
            // A null icon or background hides its image.
            editor.SetIcon(null);
            Assert.False(editor.windowIcon.gameObject.activeSelf);
            editor.SetWindowBackground(null);
            Assert.False(editor.windowBg.gameObject.activeSelf);
            editor.SetWindowBackground(icon);
            Assert.True(editor.windowBg.gameObject.activeSelf);

            // Changing the pivot keeps the window in place: after two pivot changes and a resize,
            // the position reads (200, -500) as before.
            editor.SetPivot(new Vector2(1, 1));
            editor.SetSize(new Vector2(250, 150));
            editor.SetPivot(new Vector2(1, 1));
            Assert.Equal(new Vector2(200, -500), editor.GetPosition());
            editor.SetPosition(new Vector2(50, -400));
            Assert.Equal(new Rect(50, 650, 250, 150), editor.getWindowWorldRect());

            // The first flag is horizontal scrolling, the second vertical.
            editor.SetEnabledScroll(true, false);
            Assert.True(editor.scrollRect.horizontal);
            Assert.False(editor.scrollRect.vertical);
            // Grid mode enables the content's VerticalLayoutGroup.
            editor.SetGrid(true);
            Assert.True(editor.content.GetComponent<UnityEngine.UI.VerticalLayoutGroup>().enabled);
        }

        [Fact]
        public void dragByTheTitleBarFollowsThePointerWithinTheParent()
        {
            WindowHelper helper = new WindowHelper();
            editor.SetWindowHelper(helper);
            WindowController moved = null;
            editor.setMoveCallback(w => moved = w);
            TitlebarController titleBar = editor.titleBar.GetComponent<TitlebarController>();

            // Pixel-perfect rendering is off while a drag runs and comes back on at its end.
            titleBar.OnBeginDrag(Scene.pointerAt(250, 820));
            Assert.False(scene.canvas.pixelPerfect);
            // The window moves by the pointer's change: from (250, 820) to (300, 700) is (50,
            // −120), so the rect moves from (200, 550) to (250, 430), and the helper records that
            // move.
            titleBar.OnDrag(Scene.pointerAt(300, 700));
            Assert.Equal(new Rect(250, 430, 400, 300), editor.getWindowWorldRect());
            Assert.Equal(new Vector3(50, -120, 0), helper.lastMove);
            // A pointer far outside is clamped to the parent, so the rect stops at (1870, −270)
            // instead of following it.
            titleBar.OnDrag(Scene.pointerAt(5000, -100));
            Assert.Equal(new Rect(1870, -270, 400, 300), editor.getWindowWorldRect());
            Assert.Null(moved);
            // The move callback fires only when the drag ends, and the window is then raised to
            // the front of the root's content.
            titleBar.OnEndDrag(Scene.pointerAt(5000, -100));

            Assert.True(scene.canvas.pixelPerfect);
            Assert.Same(editor, moved);
            Assert.Same(editor.transform, root.content.transform.GetChild(root.content.transform.childCount - 1));
        }

        [Fact]
        public void dragTheBorderResizesFromTheGrabbedEdge()
        {
            // A grab at x 205, just inside the left side at 200, resizes from that side: moving to
            // 105 puts the left side at 100 and the width at 500, with the right side kept at 600.
            editor.OnBeginBorderDrag(Scene.pointerAt(205, 700));
            Assert.False(scene.canvas.pixelPerfect);
            editor.OnBorderDrag(Scene.pointerAt(105, 700));
            Assert.Equal(new Rect(100, 550, 500, 300), editor.getWindowWorldRect());
            // Dragging past the right side stops the width at 100, and the right side stays at
            // 600.
            editor.OnBorderDrag(Scene.pointerAt(900, 700));
            Assert.Equal(new Rect(500, 550, 100, 300), editor.getWindowWorldRect());
            editor.OnEndBorderDrag(null);
            Assert.True(scene.canvas.pixelPerfect);

            // A grab near the top right corner moves the right and top sides: 50 more in x widens
            // the window to 150.
            editor.OnBeginBorderDrag(Scene.pointerAt(595, 845));
            editor.OnBorderDrag(Scene.pointerAt(645, 845));
            Assert.Equal(new Rect(500, 550, 150, 300), editor.getWindowWorldRect());
            // Dragging down shrinks the height to 30; dragging far up and left stops the width at
            // 100 and the height at 505, with the bottom kept at 550.
            editor.OnBorderDrag(Scene.pointerAt(645, 200));
            Assert.Equal(new Rect(500, 550, 150, 30), editor.getWindowWorldRect());
            editor.OnBorderDrag(Scene.pointerAt(-3000, 5000));
            Assert.Equal(new Rect(500, 550, 100, 505), editor.getWindowWorldRect());
        }

        [Fact]
        public void minimiseMaximiseAndToggleByTheDock()
        {
            // Maximise fills the root's scroll area, and minimise hides the window.
            editor.maximiseButton.GetComponent<MaximiseButtonController>().OnClick();
            Assert.Equal(root.getScrollWorldRect(), editor.getWindowWorldRect());
            editor.minimiseButton.GetComponent<MinimiseButtonController>().OnClick();
            Assert.False(editor.gameObject.activeSelf);

            // The editor is put back under the root content with another window in front, so the
            // dock click has to both show the editor and raise it.
            editor.transform.SetParent(root.content.transform, false);
            scene.logWindow.transform.SetAsLastSibling();
            root.dockController.dockItems[editor].OnPointerClick(Scene.pointerAt(0, 0));
            Assert.True(editor.gameObject.activeSelf);
            Assert.Same(editor.transform, root.content.transform.GetChild(root.content.transform.childCount - 1));
            // A second dock click on a shown window hides it again.
            root.dockController.dockItems[editor].OnPointerClick(Scene.pointerAt(0, 0));
            Assert.False(editor.gameObject.activeSelf);
        }
    }
}
