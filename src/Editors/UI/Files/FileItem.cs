/*
 * Fills one row of a load box list for a file on disk, an AssetBundle entry or a folder. Each init
 * stores its target and the owning LoadBoxController and sets the shown name, and onClick hands
 * that target back as a selection, so an init must run first.
 */
using System.IO;
using JALNERO.UI.Animation;
using UnityEngine;
using UnityEngine.Localization.Settings;
namespace JALNERO.Editors.UI.Files
{
    public class FileItem : MonoBehaviour
    {
        public FileInfo fileInfo;
        public AssetBundleFileInfo assetBundleFileInfo;
        public string dirName;

        public TextPrinter filenameText;
        public TMPro.TextMeshProUGUI dateText;
        public UnityEngine.UI.Image icon;
        
        public LoadBoxController loadBoxController;

        public void init(string FullName, UnityEngine.AssetBundle assetBundle, LoadBoxController loadBoxController)
        {
            assetBundleFileInfo = new AssetBundleFileInfo(FullName, assetBundle);
            this.loadBoxController = loadBoxController;
            // Bundle entries keep their extension whatever showExtensions says:
            // "assets/maps/a.json" shows as "a.json".
            filenameText.text = Path.GetFileName(FullName);
        }

        public void init(FileInfo fileInfo, LoadBoxController loadBoxController)
        {
            this.fileInfo = fileInfo;
            this.loadBoxController = loadBoxController;
            // With showExtensions off, "level1.map" shows as "level1".
            if (!loadBoxController.showExtensions)
                filenameText.text = Path.GetFileNameWithoutExtension(this.fileInfo.Name);
            else
                filenameText.text = this.fileInfo.Name;
            
            // The date is filled only when the controller asks for it and the row has a date
            // label, using the selected locale's date format.
            if(loadBoxController.showDate && dateText != null)
            {
                dateText.text = fileInfo.LastWriteTime.ToString(LocalizationSettings.SelectedLocale.Identifier.CultureInfo.DateTimeFormat);
            }
                
        }
        public void init(DirectoryInfo dirInfo, LoadBoxController loadBoxController)
        {
            dirName = dirInfo.FullName;
            this.loadBoxController = loadBoxController;
            filenameText.text = dirInfo.Name;
            icon.sprite = loadBoxController.folderIcon;
        }
        /// <summary>
        /// Works like the DirectoryInfo overload but takes a path string, and the label is the
        /// path's last segment.
        /// </summary>
        public void initAsDir(string dirFullName, LoadBoxController loadBoxController)
        {
            dirName = dirFullName;
            this.loadBoxController = loadBoxController;
            filenameText.text = Path.GetFileName(dirFullName);
            icon.sprite = loadBoxController.folderIcon;
        }

        public void onClick()
        {
            // The checks run in this order, so a row with neither file kind set counts as a folder
            // and sends dirName.
            if (fileInfo != null)
                loadBoxController.selectFile(fileInfo);
            else if(assetBundleFileInfo != null)
                loadBoxController.selectFile(assetBundleFileInfo);
            else
                loadBoxController.selectFolder(dirName);

        }
    }

    
}
