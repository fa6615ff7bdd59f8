/*
 * Drives the load box controller in load-file, save-file and pick-folder modes against a temporary
 * folder of known files and dates, and against an in-memory asset bundle. The tests check the rows
 * it lists, their order, the date text, and what it hands to the requester. Each test calls init
 * first, because init sets the folder, pattern, mode and sort that later clicks and submits act
 * on. The row helpers read the shown names back from the controller's file items. Dispose destroys
 * the scene and then deletes the folder.
 */
using Desktop;
using JALNERO.Editors.UI.Files;
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using Xunit;
using static JALNERO.Editors.UI.Files.LoadBoxController;

namespace UI.Tests
{
    /// <summary>
    /// Jobs 10 to 15: the file dialog on a folder that the test makes, and on an asset bundle.
    /// </summary>
    public class FileDialogTests : SceneTest
    {
        /// <summary>
        /// A unique name for each test instance keeps runs from meeting leftover folders; Dispose
        /// deletes it with everything in it.
        /// </summary>
        private string folder = Path.Combine(Path.GetTempPath(), "ui-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Gets whatever the dialog submits; received stays null until a submit goes through, which
        /// the tests use to prove that a submit was ignored.
        /// </summary>
        private FileRequester requester = new FileRequester();
        private LoadBoxController box;

        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with a fresh folder and a
        /// fresh scene.
        /// </summary>
        public FileDialogTests()
        {
            box = scene.loadBox;
            // Sorting by name and by date gives different orders here: by date ascending the json
            // files run b (2020), c (2021), a (2022), while by name they run a, b, c.
            Directory.CreateDirectory(Path.Combine(folder, "zdir"));
            Directory.CreateDirectory(Path.Combine(folder, "adir"));
            write("a.json", new DateTime(2022, 3, 4, 10, 0, 0));
            write("b.json", new DateTime(2020, 1, 2, 10, 0, 0));
            write("c.json", new DateTime(2021, 1, 2, 10, 0, 0));
            write("notes.txt", new DateTime(2021, 1, 2, 10, 0, 0));
            // zdir gets the older date, so a descending date sort lists adir first while a
            // descending name sort lists zdir first.
            Directory.SetLastWriteTime(Path.Combine(folder, "zdir"), new DateTime(2020, 1, 1));
            Directory.SetLastWriteTime(Path.Combine(folder, "adir"), new DateTime(2021, 1, 1));
        }

        private void write(string name, DateTime date)
        {
            File.WriteAllText(Path.Combine(folder, name), "{}");
            // The time is set after the text is written, because the write itself would stamp the
            // file with the current time.
            File.SetLastWriteTime(Path.Combine(folder, name), date);
        }

        public override void Dispose()
        {
            base.Dispose();
            Directory.Delete(folder, true);
        }

        private List<string> rows()
        {
            // Reads the shown name of each row in list order through the TextMeshProUGUI
            // component, so the assertions see the text the user sees.
            return box.fileItems.ConvertAll(row => row.filenameText.GetComponent<TextMeshProUGUI>().text);
        }

        private FileItem row(string name)
        {
            // Returns the first row with exactly this text, or null; the callers use the result at
            // once, so a missing row fails with a NullReferenceException.
            return box.fileItems.Find(r => r.filenameText.text == name);
        }

        [Fact]
        public void loadAFileListsFoldersFirstWithDatesAndHandsTheSelection()
        {
            // The assertions across this class show that the seventh argument decides whether
            // folders and the '..' row are listed, the eleventh whether extensions are shown, and
            // the twelfth whether the date column is filled.
            box.init("Load", folder, requester, "*.json", null, FileboxMode.LoadFile, true, null, SortMode.Name, SortOrder.Asc, true, true);
            Assert.True(box.loadBox.activeSelf);
            Assert.Equal("Load", box.fileRequesterTitle.text);
            // '..' comes first, then folders, then files, with each group sorted by name; the
            // *.json pattern filters out notes.txt.
            Assert.Equal(new[] { "..", "adir", "zdir", "a.json", "b.json", "c.json" }, rows());
            // The expected text is the write time formatted with the en-US culture; the locale
            // test further down shows the format following the selected locale.
            Assert.Equal(new DateTime(2022, 3, 4, 10, 0, 0).ToString(new System.Globalization.CultureInfo("en-US")), row("a.json").dateText.text);
            Assert.Same(box.folderIcon, row("adir").icon.sprite);
            Assert.True(box.filenameLoadContainer.activeSelf);
            Assert.False(box.filenameContainer.activeSelf);

            // A submit with nothing selected does nothing: the requester gets nothing and the box
            // stays open.
            box.loadFileSubmit();
            Assert.Null(requester.received);
            Assert.True(box.loadBox.activeSelf);
            // A click on a file row only selects it; the submit hands over the FileInfo and closes
            // the box.
            row("b.json").onClick();
            box.loadFileSubmit();
            Assert.Equal(Path.Combine(folder, "b.json"), ((FileInfo)requester.received).FullName);
            Assert.False(box.loadBox.activeSelf);
        }

        [Fact]
        public void listingsSortByNameOrDateEitherWayWithTheLocaleAndExtensionSettings()
        {
            // With folders and extensions hidden, an ascending date sort gives b, c, a, and the
            // date column stays empty because the last flag is left at its default.
            box.init("Load", folder, requester, "*.json", null, FileboxMode.LoadFile, false, null, SortMode.Date, SortOrder.Asc, false);
            Assert.Equal(new[] { "b", "c", "a" }, rows());
            Assert.Equal("", row("a").dateText.text);
            box.init("Load", folder, requester, "*.json", null, FileboxMode.LoadFile, true, null, SortMode.Date, SortOrder.Desc);
            // Descending by date reverses each group: adir (2021) before zdir (2020), then a, c,
            // b, with '..' still on top.
            Assert.Equal(new[] { "..", "adir", "zdir", "a.json", "c.json", "b.json" }, rows());
            // An empty pattern lists every file, notes.txt included, and a descending name sort
            // puts it before the json files.
            box.init("Load", folder, requester, "", null, FileboxMode.LoadFile, true, null, SortMode.Name, SortOrder.Desc);
            Assert.Equal(new[] { "..", "zdir", "adir", "notes.txt", "c.json", "b.json", "a.json" }, rows());

            // The locale is restored straight after init and before the assert, so a failing
            // assertion cannot leave de-DE selected; the date text still shows the German format,
            // so it is fixed when init runs.
            Locale before = LocalizationSettings.SelectedLocale;
            LocalizationSettings.SelectedLocale = new Locale("de-DE");
            box.init("Load", folder, requester, "*.json", null, FileboxMode.LoadFile, false, null, SortMode.Name, SortOrder.Asc, true, true);
            LocalizationSettings.SelectedLocale = before;
            Assert.Equal("04.03.2022 10:00:00", row("a.json").dateText.text);
        }

        [Fact]
        public void saveAFileAddsThePatternsExtensionAndIgnoresAnEmptyName()
        {
            // Save mode shows the editable filename field instead of the load one.
            box.init("Save", folder, requester, "*.json", null, FileboxMode.SaveFile);
            Assert.True(box.filenameContainer.activeSelf);
            Assert.False(box.filenameLoadContainer.activeSelf);
            // In save mode a click copies the file's name into the field instead of selecting a
            // file to load.
            row("c.json").onClick();
            Assert.Equal("c.json", box.saveFilename.text);
            Assert.Null(box.selectedLoadFile);

            // An empty name is ignored: nothing is sent and the box stays open.
            box.saveFilename.text = "";
            box.saveFileSubmit();
            Assert.Null(requester.received);
            Assert.True(box.loadBox.activeSelf);

            // A bare name gets the pattern's extension, and the result is a string path joined
            // with '/', not a FileInfo; a name that already ends in .json is not given a second
            // one.
            box.saveFilename.text = "map";
            box.saveFileSubmit();
            Assert.Equal(folder + "/map.json", requester.received);
            Assert.False(box.loadBox.activeSelf);

            // init opens the box again after the previous submit closed it.
            box.init("Save", folder, requester, "*.json", null, FileboxMode.SaveFile);
            box.saveFilename.text = "map.json";
            box.saveFileSubmit();
            Assert.Equal(folder + "/map.json", requester.received);
        }

        [Fact]
        public void pickAFolderSelectsOnTheFirstClickAndOpensOnTheSecond()
        {
            box.init("Folder", folder, requester, "*", null, FileboxMode.LoadFolder, true);
            Assert.Equal(new[] { "..", "adir", "zdir" }, rows());
            // One click on a folder selects it without entering it, so the current folder stays
            // the same and the submit hands over that folder's DirectoryInfo.
            row("adir").onClick();
            Assert.Equal(folder, box.currentFolder);
            box.loadFileSubmit();
            Assert.Equal(Path.Combine(folder, "adir"), ((DirectoryInfo)requester.received).FullName);

            box.init("Folder", folder, requester, "*", null, FileboxMode.LoadFolder, true);
            // A second click on the same folder opens it; zdir is empty, so only '..' is left.
            row("zdir").onClick();
            row("zdir").onClick();
            Assert.Equal(Path.Combine(folder, "zdir"), box.currentFolder);
            Assert.Equal(new[] { ".." }, rows());
        }

        [Fact]
        public void navigateUpAndByShortcutsReplacingTheRows()
        {
            // A non-null shortcut map shows the shortcut container with one item for each entry; a
            // null map hides it, as checked further down.
            Dictionary<string, string> shortcuts = new Dictionary<string, string> { { "Z", Path.Combine(folder, "zdir") } };
            box.init("Load", Path.Combine(folder, "adir"), requester, "*.json", shortcuts, FileboxMode.LoadFile, true);
            Assert.True(box.folderShortCutContainer.activeSelf);
            Assert.Equal("Z", box.folderShortCutItems[0].filenameText.text);
            // The first row of a subfolder listing is '..', and like a folder it needs two clicks
            // to go up.
            FileItem back = box.fileItems[0];
            back.onClick();
            back.onClick();
            Assert.Equal(folder, box.currentFolder);
            // Six rows: '..', the two folders and the three json files.
            Assert.Equal(6, rows().Count);
            // The old rows are destroyed, not reused, and the destruction takes effect on the next
            // frame: back then compares equal to null, and the row parent holds seven children,
            // the six rows plus the template.
            Frame.step();
            Assert.True(back == null);
            Assert.Equal(7, box.fileItemTemplate.transform.parent.childCount);

            // One click on a shortcut goes straight to its folder.
            box.folderShortCutItems[0].onClick();
            Assert.Equal(Path.Combine(folder, "zdir"), box.currentFolder);

            box.init("Load", folder, requester, "*.json", null, FileboxMode.LoadFile, true);
            Assert.False(box.folderShortCutContainer.activeSelf);

            // At the file system root there is no parent, so no '..' row, and the first folder of
            // the temp path is listed.
            string root = Path.GetPathRoot(folder);
            box.initFolder(root);
            Assert.Equal(root, box.currentFolder);
            Assert.Contains(folder.Substring(root.Length).Split(Path.DirectorySeparatorChar)[0], rows());
            Assert.DoesNotContain("..", rows());
        }

        [Fact]
        public void browseAnAssetBundleByFolderAndExtension()
        {
            // The dialog treats '/'-separated prefixes of the asset names as folders.
            AssetBundle bundle = new AssetBundle("data/levels/one.json", "data/levels/two.txt", "data/levels/skip.png", "data/readme.txt", "data/levels/deep/three.json", "top.json");
            // 'json, txt' is a comma-separated list of extensions, so skip.png is dropped;
            // three.json shows up only as the folder 'deep', and assets outside data/levels are
            // not listed.
            box.init("Bundle", "data/levels", requester, "json, txt", null, FileboxMode.LoadFile, true, bundle);
            Assert.Equal(new[] { "..", "deep", "one.json", "two.txt" }, rows());
            row("..").onClick();
            row("..").onClick();
            Assert.Equal(new[] { "..", "levels", "readme.txt" }, rows());
            row("..").onClick();
            row("..").onClick();
            // At the bundle's top level there is no '..' row.
            Assert.Equal(new[] { "data", "top.json" }, rows());

            // An empty pattern lists every asset in the folder, and with folders hidden both
            // 'deep' and '..' disappear; the expected order is the order the paths were given, not
            // name order.
            box.init("Bundle", "data/levels", requester, "", null, FileboxMode.LoadFile, false, bundle);
            Assert.Equal(new[] { "one.json", "two.txt", "skip.png" }, rows());
            // With the optional arguments left at their defaults only one.json is listed, and a
            // single click on it submits at once, handing over the full asset path and the bundle.
            box.init("Bundle", "data/levels", requester, assetBundle: bundle);
            Assert.Equal(new[] { "one.json" }, rows());
            row("one.json").onClick();
            AssetBundleFileInfo received = (AssetBundleFileInfo)requester.received;
            Assert.Equal("data/levels/one.json", received.FullName);
            Assert.Same(bundle, received.assetBundle);
            Assert.False(box.loadBox.activeSelf);
        }

        [Fact]
        public void cancelRunsTheCallbackSetAfterInitElseCloses()
        {
            // A cancel callback set before init does not survive init, so cancel just closes the
            // box.
            bool called = false;
            box.setCancelCallback(() => called = true);
            box.init("Load", folder, requester);
            box.cancel();
            Assert.False(called);
            Assert.False(box.loadBox.activeSelf);

            box.init("Load", folder, requester);
            // When the callback is set after init, it runs in place of closing, and the box stays
            // open.
            box.setCancelCallback(() => called = true);
            box.cancel();
            Assert.True(called);
            Assert.True(box.loadBox.activeSelf);
        }
    }
}
