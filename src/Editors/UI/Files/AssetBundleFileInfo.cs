/*
 * Pairs an entry's full name with the AssetBundle that holds it, so the load box can select it.
 */
namespace JALNERO.Editors.UI.Files
{
    public class AssetBundleFileInfo
    {
        public string FullName;
        public UnityEngine.AssetBundle assetBundle;
        public AssetBundleFileInfo(string name, UnityEngine.AssetBundle bundle)
        {
            FullName = name;
            assetBundle = bundle;
        }
    }
}
