/*
 * Drives a modal file picker that lists entries from a disk folder, or from the asset names inside
 * a Unity AssetBundle, and hands the chosen file, folder or save path to an IFileRequester. init
 * stores the mode, extension filter, sort and display options, shows the box, builds shortcut
 * buttons and then calls initFolder. initFolder destroys the previous rows and rebuilds them from
 * the row template, through either the disk path or the bundle path. In the bundle, folders are
 * virtual and are worked out from the '/' separated asset names. selectFile and selectFolder
 * record a choice; loadFileSubmit and saveFileSubmit pass the result on and hide the box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.UI.ScrollRect;
namespace JALNERO.Editors.UI.Files
{

    public class LoadBoxController : MonoBehaviour, JALNERO.UI.IModalView
    {
        [Header("References")]
        public GameObject loadBox;
        /// <summary>
        /// Rows currently shown. It is null until the first initFolder, and after that the same
        /// list is cleared and refilled on every rebuild.
        /// </summary>
        public List<FileItem> fileItems = null;
        public FileItem fileItemTemplate;
        public TextMeshProUGUI fileRequesterTitle;

        public Sprite folderIcon = null;

        [Header("Folder shortcuts Container")]
        public GameObject folderShortCutContainer;
        public List<FolderShortCut> folderShortCutItems = null;
        public FolderShortCut folderShortCutTemplate;

        [Header("Filename Container")]
        public GameObject filenameContainer;
        public TMP_InputField saveFilename;
        public GameObject filenameLoadContainer;

        /// <summary>
        /// Only set in LoadFile mode by selectFile(FileInfo), and waits there until loadFileSubmit.
        /// Awake and init reset it to null.
        /// </summary>
        public FileInfo selectedLoadFile = null;
        /// <summary>
        /// The first click on a folder stores its name here, and a second click on the same name
        /// opens it. In LoadFolder mode loadFileSubmit hands this folder out.
        /// </summary>
        public string selectedLoadFolder = "";
        /// <summary>
        /// On disk this is the search pattern given to GetFiles, and saveFileSubmit takes the
        /// required suffix from it. init turns an empty value into "*".
        /// </summary>
        public string extension = "";

        /// <summary>
        /// Assigned only after a folder listing finishes. saveFileSubmit uses it as the prefix of
        /// the returned path.
        /// </summary>
        public string currentFolder = "";

        [Header("Active settings")]
        public FileboxMode mode = FileboxMode.LoadFile;
        public SortMode sortMode = SortMode.Name;
        public SortOrder sortOrder = SortOrder.Asc;
        public enum FileboxMode { LoadFile, SaveFile, LoadFolder }
        public enum SortMode { Name, Date }
        public enum SortOrder { Asc, Desc }

        IFileRequester fileRequester;
        public bool folderNavigation = false;

        public bool assetBundleMode = false;
        public AssetBundle assetBundle = null;

        /// <summary>
        /// Dotted suffixes such as ".json", checked only while listing a bundle. An empty list lets
        /// every asset through.
        /// </summary>
        private List<string> parsedExtensions;

        /// <summary>
        /// init sets this back to null, so setCancelCallback only takes effect when it is called
        /// after init.
        /// </summary>
        private Action cancelCallback = null;

        public bool showExtensions = true;

        public bool showDate = false;

        /// <summary>
        /// Hides the two templates, the filename areas and the box itself. The templates stay
        /// hidden and only serve as sources for cloned rows and shortcuts.
        /// </summary>
        void Awake()
        {
            this.fileItemTemplate.gameObject.SetActive(false);
            this.folderShortCutTemplate.gameObject.SetActive(false);
            this.filenameContainer.gameObject.SetActive(false);
            this.filenameLoadContainer.gameObject.SetActive(false);
            this.loadBox.SetActive(false);
            this.selectedLoadFile = null;
        }

        public void init(
            string title,
            string folderName,
            IFileRequester fileRequester,
            string extension = "*.json",
            Dictionary<string, string> folderShortcuts = null,
            FileboxMode mode = FileboxMode.LoadFile,
            bool allowFolderNavigation = false,
            AssetBundle assetBundle = null,
            SortMode sortMode = SortMode.Name,
            SortOrder sortOrder = SortOrder.Asc,
            bool showExtensions = true,
            bool showDate = false
        ) {
            this.fileRequesterTitle.text = title;
            this.fileRequester = fileRequester;
            this.mode = mode;
            // An empty pattern becomes "*" so that GetFiles matches every file.
            this.extension = extension == "" ? "*" : extension;
            this.folderNavigation = allowFolderNavigation;
            this.sortMode = sortMode;
            this.sortOrder = sortOrder;

            this.showExtensions = showExtensions;
            this.showDate = showDate;

            // A bundle switches every later listing to the asset-name path until the next init
            // without one.
            if (assetBundle != null)
            {
                this.assetBundleMode = true;
                this.assetBundle = assetBundle;
            }
            else
            {
                this.assetBundleMode = false;
                this.assetBundle = null;
            }

            // Gets the raw argument rather than this.extension. For "" the split gives one empty
            // entry, which adds nothing, so the bundle filter list is empty and every asset is
            // listed.
            parseExtensions(extension);
            this.loadBox.SetActive(true);
            this.initShortCuts(folderShortcuts);
            // Runs after the sort, filter and bundle fields are set, because the listing reads all
            // of them.
            this.initFolder(folderName);

            if (mode == FileboxMode.SaveFile)
            {
                this.filenameContainer.gameObject.SetActive(true);
                this.filenameLoadContainer.gameObject.SetActive(false);
            }
            else
            {
                this.filenameContainer.gameObject.SetActive(false);
                this.filenameLoadContainer.gameObject.SetActive(true);
            }

            // These resets come after the listing. A callback registered before init is dropped
            // here, and any earlier selection is forgotten.
            this.cancelCallback = null;
            this.selectedLoadFile = null;
            this.selectedLoadFolder = "";
        }

        public void setCancelCallback(Action callback)
        {
            this.cancelCallback = callback;
        }

        /// <summary>
        /// Splits a comma list into dotted suffixes used only for asset bundle filtering. Example:
        /// "json, txt" and "*.json, *.txt" give ".json" and ".txt". An empty string or "*" yields
        /// an empty list, which lists every entry.
        /// </summary>
        public void parseExtensions(
            string extString
        ) {
            this.parsedExtensions = new List<string>();

            string[] allExts = extString.Split(',');

            for (var i = 0; i < allExts.Length; i++) {
                Debug.Log(allExts[i].Trim());
                string ext = allExts[i].Trim().TrimStart('*', '.');
                if (ext != "") this.parsedExtensions.Add("." + ext);
            }
        }

        /// <summary>
        /// With a callback set, the box is not hidden here; it stays open unless the callback
        /// closes it.
        /// </summary>
        public void cancel()
        {
            if (this.cancelCallback != null)
            {
                this.cancelCallback.Invoke();
            }
            else
            {
                this.close();
            }
        }

        public void close()
        {
            this.loadBox.SetActive(false);
        }

        /// <summary>
        /// A null dictionary hides the shortcut bar. Any dictionary, even an empty one, shows it
        /// and replaces the old buttons with one button per entry, passing its key and value to
        /// FolderShortCut.init.
        /// </summary>
        public void initShortCuts(Dictionary<string, string> folderShortcuts = null)
        {
            if (folderShortcuts != null)
            {
                folderShortCutContainer.SetActive(true);

                if (this.folderShortCutItems != null)
                {
                    for (int i = 0; i < this.folderShortCutItems.Count; i++)
                    {
                        // Destroy takes effect at the end of the frame; clearing the list
                        // afterwards keeps it from holding dead objects.
                        UnityEngine.GameObject.Destroy(folderShortCutItems[i].gameObject);
                    }
                    this.folderShortCutItems.Clear();
                }
                else
                {
                    this.folderShortCutItems = new List<FolderShortCut>();
                }

                foreach (var item in folderShortcuts)
                {
                    GameObject newItemGameObject = JALNERO.UI.UIController.createFromTemplate(
                        this.folderShortCutTemplate.gameObject,
                        true,
                        true
                    );
                    FolderShortCut newItem = newItemGameObject.GetComponent<FolderShortCut>();
                    newItem.init(item.Key, item.Value, this);


                    this.folderShortCutItems.Add(newItem);
                }
            }
            else
            {
                folderShortCutContainer.SetActive(false);
            }
        }

        /// <summary>
        /// Rows are destroyed before the new listing is read. If the listing throws, for example
        /// for a missing disk folder, the old rows are already gone and currentFolder keeps its
        /// previous value.
        /// </summary>
        public void initFolder(string folderName)
        {
            if (this.fileItems != null)
            {
                for (int i = 0; i < this.fileItems.Count; i++) {
                    UnityEngine.GameObject.Destroy(fileItems[i].gameObject);
                }
                this.fileItems.Clear();
            }
            else
            {
                this.fileItems = new List<FileItem>();
            }

            if (this.assetBundleMode == true)
            {
                initFolderAssetBundle(folderName);
            }
            else
            {
                initFolderFiles(folderName);
            }

            this.currentFolder = folderName;
        }

        /// <summary>
        /// Rows are added in order: a ".." row for the parent, then subfolders, then files matching
        /// the pattern. Subfolders appear only with folderNavigation on. In LoadFolder mode with
        /// navigation off, the list ends up empty.
        /// </summary>
        void initFolderFiles(string folderName)
        {
            DirectoryInfo folder = new DirectoryInfo(folderName);

            if (this.folderNavigation == true)
            {
                // At a drive root folder.Parent is null, so the back row is skipped there.
                if (folder.Parent != null)
                {
                    //back button
                    GameObject backGameObj = JALNERO.UI.UIController.createFromTemplate(
                        fileItemTemplate.gameObject,
                        true,
                        true
                    );

                    FileItem backItem = backGameObj.GetComponent<FileItem>();
                    backItem.init(folder.Parent, this);
                    backItem.filenameText.text = "..";
                    this.fileItems.Add(backItem);
                }


                //dirs
                DirectoryInfo[] folderDirs = folder.GetDirectories();
                DirectoryInfo[] foldersDirsSorted = null;

                // Both SortMode values are handled, so foldersDirsSorted is always assigned before
                // the loop. Name sorting uses OrderBy's default string comparison.
                if (this.sortMode == SortMode.Date)
                {
                    if (this.sortOrder == SortOrder.Asc)
                    {
                        foldersDirsSorted = folderDirs.OrderBy(f => f.LastWriteTime).ToArray();
                    }
                    else
                    {
                        foldersDirsSorted = folderDirs.OrderByDescending(f => f.LastWriteTime).ToArray();
                    }
                }
                else if (this.sortMode == SortMode.Name)
                {
                    if (this.sortOrder == SortOrder.Asc)
                    {
                        foldersDirsSorted = folderDirs.OrderBy(f => f.Name).ToArray();
                    }
                    else
                    {
                        foldersDirsSorted = folderDirs.OrderByDescending(f => f.Name).ToArray();
                    }
                }

                for (int i = 0; i < foldersDirsSorted.Length; i++)
                {
                    GameObject newFileItemGameObject = JALNERO.UI.UIController.createFromTemplate(
                        fileItemTemplate.gameObject,
                        true,
                        true
                    );

                    FileItem newFileItem = newFileItemGameObject.GetComponent<FileItem>();
                    newFileItem.init(foldersDirsSorted[i], this);
                    this.fileItems.Add(newFileItem);
                }
            }

            // LoadFolder mode lists folders only. GetFiles matches the pattern against names in
            // this folder alone, without subfolders.
            if (mode != FileboxMode.LoadFolder)
            {
                //files
                FileInfo[] folderFiles = folder.GetFiles(this.extension, System.IO.SearchOption.TopDirectoryOnly);
                FileInfo[] folderFilesSorted = null;

                if (this.sortMode == SortMode.Date)
                {
                    if (this.sortOrder == SortOrder.Asc)
                    {
                        folderFilesSorted = folderFiles.OrderBy(f => f.LastWriteTime).ToArray();
                    }
                    else
                    {
                        folderFilesSorted = folderFiles.OrderByDescending(f => f.LastWriteTime).ToArray();
                    }
                }
                else if (this.sortMode == SortMode.Name)
                {
                    if (this.sortOrder == SortOrder.Asc)
                    {
                        folderFilesSorted = folderFiles.OrderBy(f => f.Name).ToArray();
                    }
                    else
                    {
                        folderFilesSorted = folderFiles.OrderByDescending(f => f.Name).ToArray();
                    }
                }

                for (int i = 0; i < folderFilesSorted.Length; i++)
                {
                    GameObject newFileItemGameObject = JALNERO.UI.UIController.createFromTemplate(
                        fileItemTemplate.gameObject,
                        true,
                        true
                    );

                    FileItem newFileItem = newFileItemGameObject.GetComponent<FileItem>();
                    newFileItem.init(folderFilesSorted[i], this);
                    this.fileItems.Add(newFileItem);
                }
            }
        }

        /// <summary>
        /// Bundle folders are paths relative to the bundle, with '/' between parts, and "" is the
        /// root. Every asset name is scanned on each listing.
        /// </summary>
        void initFolderAssetBundle(string folderName)
        {
            string[] assetNames = assetBundle.GetAllAssetNames();

            if (this.folderNavigation == true)
            {
                // The root has no parent, so it gets no ".." row.
                if (folderName != "")
                {
                    //back button
                    GameObject backGameObj = JALNERO.UI.UIController.createFromTemplate(
                        fileItemTemplate.gameObject,
                        true,
                        true
                    );
                    FileItem backItem = backGameObj.GetComponent<FileItem>();
                    // For "a/b" this yields "a"; for "a" it yields "", returning to the root. On
                    // Windows the separator becomes '\', so it is turned back into '/'.
                    backItem.initAsDir(Path.GetDirectoryName(folderName).Replace('\\', '/'), this);
                    backItem.filenameText.text = "..";
                    this.fileItems.Add(backItem);
                }

                // Gathers every folder prefix found in any asset name, then keeps only the direct
                // children of folderName.
                List<string> dirNames = getDirectoryList(assetNames);

                for (int i = 0; i < dirNames.Count; i++)
                {
                    if (isSubfolderOfAssetFolder(dirNames[i], folderName))
                    {
                        //dirs
                        GameObject newFileItemGameObject = JALNERO.UI.UIController.createFromTemplate(
                            fileItemTemplate.gameObject,
                            true,
                            true
                        );
                        FileItem newFileItem = newFileItemGameObject.GetComponent<FileItem>();

                        newFileItem.initAsDir(dirNames[i], this);
                        this.fileItems.Add(newFileItem);
                    }
                }
            }

            for (int i = 0; i < assetNames.Length; i++)
            {
                if (assetItemIsInFolder(assetNames[i], folderName))
                {
                    // Path.GetExtension keeps the dot, for example "a/b.json" gives ".json",
                    // matching the stored form. List.Contains compares case-sensitively.
                    if (this.parsedExtensions.Contains(Path.GetExtension(assetNames[i])) || this.parsedExtensions.Count == 0)
                    {
                        GameObject newFileItemGameObject = JALNERO.UI.UIController.createFromTemplate(
                            fileItemTemplate.gameObject,
                            true,
                            true
                        );
                        FileItem newFileItem = newFileItemGameObject.GetComponent<FileItem>();
                        newFileItem.init(assetNames[i], assetBundle, this);
                        this.fileItems.Add(newFileItem);
                    }
                }
            }
        }

        /// <summary>
        /// Collects every folder prefix, with duplicates removed, in order of first appearance.
        /// Example: "a/b/c.txt" has two slashes and adds "a" and then "a/b"; a later "a/d.txt" adds
        /// nothing new. Names without '/' add nothing.
        /// </summary>
        List<string> getDirectoryList(string[] filenames)
        {
            List<string> folderList = new List<string>();

            for (int i = 0; i < filenames.Length; i++)
            {
                int amountSlashes = filenames[i].Count(f => f == '/');

                if (amountSlashes > 0)
                {
                    string[] folderItems = filenames[i].Split('/');

                    for (int j = 0; j < amountSlashes; j++)
                    {
                        List<string> folderItemNames = new List<string>();

                        for (int k = 0; k <= j; k++)
                        {
                            folderItemNames.Add(folderItems[k]);
                        }

                        string finalPath = string.Join("/", folderItemNames.ToArray());

                        if (!folderList.Contains(finalPath))
                        {
                            folderList.Add(finalPath);
                        }
                    }
                }
            }

            return folderList;
        }

        /// <summary>
        /// Takes direct children only. Example with folderName "a": "a/x.json" passes; "a/b/x.json"
        /// fails because a '/' is left after the prefix; "ab/x.json" fails because the prefix
        /// includes the trailing '/'. At the root ("") only names without any '/' pass.
        /// </summary>
        bool assetItemIsInFolder(string assetName, string folderName)
        {
            if (folderName == "")
            {
                if (assetName.IndexOf("/") == -1)
                {
                    return true;
                }
            }
            else
            {
                if (assetName.IndexOf(folderName + "/") == 0)
                {
                    //check if there are no folders left

                    if (assetName.Substring(folderName.Length + 1).IndexOf("/") == -1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Counts slashes to keep only folders one level below folderName. Example with "a" (0
        /// slashes): "a/b" (1) passes and "a/b/c" (2) fails. At the root only names without '/'
        /// pass.
        /// </summary>
        bool isSubfolderOfAssetFolder(string assetFolderName, string folderName)
        {
            if (folderName == "")
            {
                if (assetFolderName.IndexOf("/") == -1)
                {
                    return true;
                }
            }
            else
            {
                int folderSlashes = folderName.Count(f => f == '/');
                int assetFolderSlashes = assetFolderName.Count(f => f == '/');

                if (assetFolderName.IndexOf(folderName + "/") == 0 && assetFolderSlashes - 1 == folderSlashes)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The modal object reported to the UI is the box panel, not this component's own object;
        /// getMyGameObject returns that one instead.
        /// </summary>
        public GameObject getModalGameObject()
        {
            return loadBox;
        }

        /// <summary>
        /// In LoadFile mode the file waits for loadFileSubmit. In SaveFile mode only its name is
        /// copied into the input for editing. LoadFolder mode ignores the call.
        /// </summary>
        public void selectFile(
            FileInfo file
        ) {
            if (this.mode == FileboxMode.LoadFile) {
                this.selectedLoadFile = file;
            }

            if (this.mode == FileboxMode.SaveFile) {
                this.saveFilename.text = file.Name;
            }
        }

        /// <summary>
        /// Unlike the disk overload, a bundle file is delivered at once and the box hides without a
        /// submit. Other modes ignore it.
        /// </summary>
        public void selectFile(
            AssetBundleFileInfo file
        ) {
            if (this.mode == FileboxMode.LoadFile)
            {
                this.fileRequester.receiveLoadedFile(file);
                this.loadBox.SetActive(false);
            }
        }

        /// <summary>
        /// After a folder opens, selectedLoadFolder still holds its name. In LoadFolder mode,
        /// submitting then returns the folder now on screen unless another one is clicked.
        /// </summary>
        public void selectFolder(
            string folderName
        ) {
            if (this.selectedLoadFolder != folderName)
            {
                this.selectedLoadFolder = folderName;
            }
            else
            {
                //do action
                this.initFolder(folderName);
            }
        }

        /// <summary>
        /// An empty name does nothing and leaves the box open.
        /// </summary>
        public void saveFileSubmit()
        {
            if (this.saveFilename.text.Length > 0)
            {
                string finalName;

                if (this.extension.IndexOf(".") > -1)
                {
                    // Uses the text after the first dot: "*.json" gives ".json", so "level"
                    // becomes "level.json" and "level.json" stays as it is. For "*.tar.gz" the
                    // suffix is ".tar". A pattern without a dot, such as "*", keeps the name as
                    // typed.
                    string reqExt = "." + this.extension.Split('.')[1];

                    if (!this.saveFilename.text.EndsWith(reqExt))
                    {
                        finalName = this.saveFilename.text + reqExt;
                    }
                    else
                    {
                        finalName = this.saveFilename.text;
                    }
                }
                else
                {
                    finalName = this.saveFilename.text;
                }

                // Joined with '/', whatever the platform's separator.
                this.fileRequester.receiveSaveFilename(this.currentFolder + "/" + finalName);
                this.loadBox.SetActive(false);
            }
        }

        /// <summary>
        /// LoadFolder with a chosen folder takes priority. Otherwise the stored file is sent, and
        /// with nothing selected the box stays open.
        /// </summary>
        public void loadFileSubmit()
        {
            if (this.mode == FileboxMode.LoadFolder && this.selectedLoadFolder != "")
            {
                this.fileRequester.receiveLoadedFile(new DirectoryInfo(this.selectedLoadFolder));
                this.loadBox.SetActive(false);
            }
            else if (this.selectedLoadFile != null)
            {
                this.fileRequester.receiveLoadedFile(this.selectedLoadFile);
                this.loadBox.SetActive(false);
            }
        }

        public GameObject getMyGameObject() {
            return this.gameObject;
        }
    }
}
