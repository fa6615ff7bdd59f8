/*
 * Tests the right-click menus on the editor window, the connector lines between windows, and the
 * helpers that size menus, windows and the file list to their content. The constructor initialises
 * the window manager and gives the editor a WindowHelper. The helper supplies the menu entries and
 * records the option that a leaf click selects. The local helpers open a menu by sending a
 * right-click pointer event and read back its active items. Most size and position checks follow a
 * Frame.step, which runs the per-frame updates that apply them.
 */
using Desktop;
using JALNERO.UI.WindowTools.Connectors;
using JALNERO.UI.WindowTools.Helpers;
using JALNERO.UI.WindowTools.Menu;
using JALNERO.UI.WindowTools.Window;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace UI.Tests
{
    /// <summary>
    /// Jobs 7 to 9: right-click menus, connector lines and the height helpers.
    /// </summary>
    public class MenuConnectorHeightTests : SceneTest
    {
        private WindowController editor;
        /// <summary>
        /// The tests clear its menuData to get a right click with no options, and read
        /// selectedOption to see which leaf was chosen.
        /// </summary>
        private WindowHelper helper = new WindowHelper();

        /// <summary>
        /// A new instance for each test gives every test a fresh scene and a fresh helper.
        /// </summary>
        public MenuConnectorHeightTests()
        {
            editor = scene.editorWindow;
            scene.manager.init();
            editor.SetWindowHelper(helper);
        }

        private MenuController rightClick(float x, float y)
        {
            // The menu opens at the pointer position, and the editor keeps the open menu in
            // rightClickMenuCurrent.
            editor.OnPointerClick(Scene.pointerAt(x, y, PointerEventData.InputButton.Right));
            return editor.rightClickMenuCurrent;
        }

        private static List<MenuItemController> items(MenuController menu)
        {
            List<MenuItemController> found = new List<MenuItemController>();
            for (int i = 0; i < menu.content.childCount; i++)
            {
                // Only active children count, so hidden entries stay out of the item lists.
                if (menu.content.GetChild(i).gameObject.activeSelf) found.Add(menu.content.GetChild(i).GetComponent<MenuItemController>());
            }
            return found;
        }

        private static MenuItemController item(MenuController menu, string name)
        {
            return items(menu).Find(i => i.getName() == name);
        }

        private static bool shown(MenuController menu)
        {
            // A menu can be active and still hidden, so it counts as shown only when its Canvas is
            // also enabled.
            return menu.gameObject.activeInHierarchy && menu.GetComponent<Canvas>().enabled;
        }

        [Fact]
        public void rightClickOpensNestedMenusAndHandsTheLeafToTheHelper()
        {
            MenuController menu = rightClick(300, 700);
            Assert.Equal(new Vector3(300, 700, 0), menu.transform.position);
            Assert.Equal(new[] { "Close", "File" }, items(menu).ConvertAll(i => i.getName()));
            Assert.Equal("Close", item(menu, "Close").label.text);
            MenuItemController file = item(menu, "File");
            Assert.Equal(new[] { "Open", "Recent" }, items(file.submenu).ConvertAll(i => i.getName()));
            MenuItemController recent = item(file.submenu, "Recent");
            Assert.Equal(new[] { "a.json" }, items(recent.submenu).ConvertAll(i => i.getName()));
            // Submenus are built up front but stay hidden until their parent item is hovered.
            Assert.False(shown(file.submenu));

            file.OnPointerEnter(null);
            Assert.True(shown(file.submenu));
            // Hovering a sibling hides a submenu that another item opened.
            item(menu, "Close").OnPointerEnter(null);
            Assert.False(shown(file.submenu));
            file.OnPointerEnter(null);
            recent.OnPointerEnter(null);
            Assert.True(shown(recent.submenu));

            // A click on an item that has a submenu selects nothing; only a leaf hands its option
            // to the helper and closes the whole menu.
            file.OnPointerClick(null);
            Assert.Null(helper.selectedOption);
            item(recent.submenu, "a.json").OnPointerClick(null);
            // The option handed over comes from the helper's menu data and is not the item's name.
            Assert.Equal("recent a", helper.selectedOption);
            Assert.False(menu.gameObject.activeSelf);
        }

        [Fact]
        public void aClickAwayHidesTheMenuButAClickOnItsItemsReachesThem()
        {
            MenuController menu = rightClick(300, 700);
            MenuItemController file = item(menu, "File");
            file.OnPointerEnter(null);
            MenuItemController open = item(file.submenu, "Open");
            Vector3 onOpen = open.transform.position + new Vector3(5, -5, 0);

            // A press over an open submenu item is not a click away, so the menu stays shown and
            // the item still gets its click.
            Scene.pointerAt(onOpen.x, onOpen.y);
            Input.pressMouseButton(0);
            Frame.step();
            Assert.True(shown(menu));
            open.OnPointerClick(Scene.pointerAt(onOpen.x, onOpen.y));
            Assert.Equal("open", helper.selectedOption);

            menu = rightClick(300, 700);
            // A press far from the menu hides it on the next frame.
            Scene.pointerAt(1500, 100);
            Input.pressMouseButton(0);
            Frame.step();
            Assert.False(shown(menu));
        }

        [Fact]
        public void aNewRightClickReplacesTheMenuAndNoOptionsOpenNone()
        {
            MenuController first = rightClick(300, 700);
            // A second right click replaces the first menu, which is destroyed by the next frame.
            MenuController second = rightClick(320, 680);
            Frame.step();
            Assert.True(first == null);
            Assert.True(shown(second));

            // With no menu data a right click opens nothing new; the call still returns the old
            // menu, which is closed and cleared from rightClickMenuCurrent by the next frame.
            helper.menuData.Clear();
            Assert.Same(second, rightClick(300, 700));
            Frame.step();
            Assert.True(editor.rightClickMenuCurrent == null);
        }

        [Fact]
        public void connectorLinesFollowTheirPointsUntilRemoved()
        {
            ConnectorManager connectors = scene.connectorManager;
            // Manager init leaves the log window hidden, so it is restored to give the connectors
            // a visible end.
            scene.logWindow.restore();
            ConnectorItem line = connectors.createConnector(editor.getRectTransform(), scene.logWindow.getRectTransform());
            ConnectorItem other = connectors.createConnector(scene.logWindow.getRectTransform(), editor.getRectTransform());
            Frame.step();

            // Each line has four points: the two ends and two control points pushed out along x by
            // 20 × d, where d is 2.5 % of the distance between the ends. Here the distance is
            // about 509.9, so d ≈ 12.75 and each offset is about 255.
            float d = Vector2.Distance(new Vector2(200, 550), new Vector2(700, 650)) * 0.025f;
            Assert.Equal(new[] { new Vector2(200, 550), new Vector2(200 + 20 * d, 550), new Vector2(700 - 20 * d, 650), new Vector2(700, 650) }, line.lineRenderer.Points);
            // The connector manager itself stays at the origin while the lines move.
            Assert.Equal(Vector3.zero, connectors.transform.position);

            // Moving the editor moves the end that is tied to it on both lines: the first point of
            // one and the last point of the other.
            editor.SetPosition(new Vector2(100, -400));
            Frame.step();
            Assert.Equal(new Vector2(100, 650), line.lineRenderer.Points[0]);
            Assert.Equal(new Vector2(100, 650), other.lineRenderer.Points[3]);

            // Removal is deferred to the next frame, and it removes only the given connector.
            connectors.removeConnector(line);
            Assert.False(line == null);
            Frame.step();
            Assert.True(line == null);
            Assert.False(other == null);
            connectors.removeAllConnectors();
            Frame.step();
            Assert.True(other == null);
        }

        [Fact]
        public void autoHeightFitsMenusAndWindowsToTheirContent()
        {
            MenuController menu = rightClick(300, 700);
            RectTransform menuRect = (RectTransform)menu.transform;
            RectTransform content = menu.menuScrollRectAutoHeight.scrollrect.content;
            // Content 300 tall fits below the click at y 700; content 800 tall is cut to the 700
            // below it; content 2000 tall is cut to 1080, and the menu moves up to y 1080.
            content.sizeDelta = new Vector2(200, 300);
            Frame.step();
            Assert.Equal(new Vector2(200, 300), menuRect.sizeDelta);

            content.sizeDelta = new Vector2(200, 800);
            Frame.step();
            Assert.Equal(new Vector2(200, 700), menuRect.sizeDelta);

            content.sizeDelta = new Vector2(200, 2000);
            Frame.step();
            Assert.Equal(new Vector2(200, 1080), menuRect.sizeDelta);
            Assert.Equal(1080, menuRect.position.y);

            // As configureAWindow shows, the last flag ties the window's MenuScrollRectAutoHeight
            // to its scroll rect; several frames pass before the first size check.
            editor.SetConfiguration(true, true, true, true, true);
            Frame.step();
            Frame.step();
            Frame.step();
            Assert.Equal(new Rect(200, 550, 400, 300), editor.getWindowWorldRect());
            // Content 500 tall makes the window 530 tall, 30 more than the content, and the top
            // stays at 850, so the bottom moves from 550 to 320.
            editor.scrollRect.content.sizeDelta = new Vector2(400, 500);
            Frame.step();
            Assert.Equal(new Rect(200, 320, 400, 530), editor.getWindowWorldRect());
        }

        [Fact]
        public void withoutACanvasScalerTheSecondReferencesScaleIsNotCompoundedEachFrame()
        {
            // Without a CanvasScaler, the 1.2 scale of the second reference must be applied only
            // once: after five frames the menu still matches its 500-tall content, and the copied
            // box stays 800 × 700.
            Object.Destroy(scene.canvas.GetComponent<CanvasScaler>());
            Frame.step();
            RectTransform zoom = (RectTransform)new GameObject("Zoom").transform;
            zoom.SetParent(scene.canvas.transform);
            zoom.localScale = new Vector3(1.2f, 1.2f, 1);
            editor.rightClickMenuTemplate.menuScrollRectAutoHeight.secondScaleReference = zoom;
            MenuController menu = rightClick(300, 700);
            menu.menuScrollRectAutoHeight.scrollrect.content.sizeDelta = new Vector2(200, 500);
            // A copy of the load box under the load box controller, stretched against the same
            // scale reference.
            GameObject box = Object.Instantiate(scene.loadBox.loadBox, scene.loadBox.transform);
            box.GetComponent<ScrollRectStretch>().secondScaleReference = zoom;
            box.SetActive(true);

            for (int i = 0; i < 5; i++) Frame.step();
            Assert.Equal(new Vector2(200, 500), ((RectTransform)menu.transform).sizeDelta);
            Assert.Equal(new Vector2(800, 700), ((RectTransform)box.transform).sizeDelta);
        }

        [Fact]
        public void stretchFitsTheFileListWithinTheCanvasAndScrollsItToTheTop()
        {
            ScrollRectStretch stretch = scene.loadBoxStretch;
            GBScrollRect list = stretch.scrollrect;
            scene.loadBox.loadBox.SetActive(true);
            // Short content sets the layout's minimum height to the content's own height, 300.
            list.content.sizeDelta = new Vector2(800, 300);
            Frame.step();
            Assert.Equal(300, stretch.scrollRectLayout.minHeight);

            // Tall content is capped at 1080 − (700 − 500) − 20 = 860, and the list is scrolled to
            // the top.
            list.content.sizeDelta = new Vector2(800, 5000);
            Frame.step();
            Assert.Equal(1080 - (700 - 500) - 20, stretch.scrollRectLayout.minHeight);
            Assert.Equal(1, list.verticalNormalizedPosition);
            Assert.Equal(list.viewport.position, list.content.position);

            // With resetScrollToTopAfterUpdate off, a resize keeps the scroll position where it
            // was left.
            stretch.resetScrollToTopAfterUpdate = false;
            list.content.sizeDelta = new Vector2(800, 700);
            list.verticalNormalizedPosition = 0.25f;
            Frame.step();
            Assert.Equal(700, stretch.scrollRectLayout.minHeight);
            Assert.Equal(0.25f, list.verticalNormalizedPosition, 3);
        }
    }
}
