/*
 * Shows a labelled folder path as a shortcut button. After init stores the path and controller and
 * sets the label, a click makes the controller open that folder.
 */
using UnityEngine;

namespace JALNERO.Editors.UI.Files
{
    public class FolderShortCut : MonoBehaviour
    {
        public string path;
        public string displayName;
        public TMPro.TextMeshProUGUI filenameText;
        public LoadBoxController loadBoxController;

        public void init(string name, string path, LoadBoxController loadBoxController)
        {
            this.path = path;
            this.displayName = name;
            this.loadBoxController = loadBoxController;
            filenameText.text = displayName;
        }

        public void onClick()
        {
            loadBoxController.initFolder(path);
        }
    }

    
}
