/*
 * Receives the result of a file request: a loaded file, asset bundle, directory or save filename.
 */
using System.IO;

namespace JALNERO.Editors.UI.Files
{
    public interface IFileRequester
    {
        void receiveLoadedFile(FileInfo file);
        void receiveLoadedFile(AssetBundleFileInfo file);
        void receiveLoadedFile(DirectoryInfo file);
        void receiveSaveFilename(string fileName);
    }
}
