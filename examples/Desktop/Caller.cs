/*
 * Implements the two callback objects the example hands to the toolkit. Program attaches
 * WindowHelper to the editor window. WindowHelper writes each callback to the console, keeps the
 * last drag distance and the last selected option, and serves its menu entries from one shared
 * dictionary. FileRequester is passed to every file dialog init in Program and stores whatever it
 * last received in a single field, overwriting it on each call.
 */
using JALNERO.Editors.UI.Files;
using JALNERO.UI.WindowTools.Window;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Desktop
{
    /// <summary>
    /// The game's helper for a window: prints what the window tells it, offers its menu options
    /// and keeps the last selected one.
    /// </summary>
    public class WindowHelper : IWindowHelper
    {
        /// <summary>
        /// Keys are menu paths whose backslash-separated parts Program finds as nested items (File,
        /// then Recent, then a.json). getMenuData returns this same instance, so editing the
        /// dictionary changes what later calls return.
        /// </summary>
        public Dictionary<string, object> menuData = new Dictionary<string, object>
        {
            { "Close", "close" },
            { "File\\Open", "open" },
            { "File\\Recent\\a.json", "recent a" },
        };
        public object selectedOption;
        /// <summary>
        /// Holds only the latest drag delta, not a running total.
        /// </summary>
        public Vector3 lastMove;

        public void OnBeginDrag(WindowController windowController)
        {
            Console.WriteLine("  helper: begin drag of " + windowController.windowTitle);
        }

        public void OnDrag(WindowController windowController, Vector3 distanceMoved)
        {
            lastMove = distanceMoved;
            Console.WriteLine("  helper: drag by " + distanceMoved);
        }

        public void OnEndDrag(WindowController windowController)
        {
            Console.WriteLine("  helper: end drag at " + windowController.GetPosition());
        }

        public Dictionary<string, object> getMenuData()
        {
            return menuData;
        }

        public void menuOptionSelected(object selectedOption)
        {
            this.selectedOption = selectedOption;
            Console.WriteLine("  helper: menu option selected: " + selectedOption);
        }

        public void Update()
        {
        }
    }

    /// <summary>
    /// The game's side of the file dialog: prints and keeps what the dialog hands it.
    /// </summary>
    public class FileRequester : IFileRequester
    {
        /// <summary>
        /// One field serves all four callbacks, so a reader must test whether it holds a FileInfo,
        /// an AssetBundleFileInfo, a DirectoryInfo or a string.
        /// </summary>
        public object received;

        public void receiveLoadedFile(FileInfo file)
        {
            received = file;
            Console.WriteLine("  requester: load file " + file.FullName);
        }

        public void receiveLoadedFile(AssetBundleFileInfo file)
        {
            received = file;
            Console.WriteLine("  requester: load bundle entry " + file.FullName);
        }

        public void receiveLoadedFile(DirectoryInfo file)
        {
            received = file;
            Console.WriteLine("  requester: load folder " + file.FullName);
        }

        public void receiveSaveFilename(string fileName)
        {
            received = fileName;
            Console.WriteLine("  requester: save as " + fileName);
        }
    }
}
