using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.AB
{
    /// <summary>
    /// Holds the game's data asset bundle: the localdata and unidata prefabs with the config tables
    /// and the HotFix Lua text. The bundles ship with the game under AssetBundles in the streaming
    /// assets folder.
    /// </summary>
    public class AssetBundleManager : Singleton<AssetBundleManager>
    {
        public const string DataBundleName = "data";

        public AssetBundle AssetBundleData;

        /// <summary>
        /// Loads the data bundle from the files the game ships with, then fetches the district
        /// list; once the list is in, the game goes on with GameManager.CompleteUpdate.
        /// GameManager.Init calls it once, on the first start.
        /// </summary>
        public void UpdateAssetBundle()
        {
            AssetBundleData = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/AssetBundles/" + DataBundleName);
            DistrictManager.RefreshDistrictList(delegate (bool success, string message)
            {
                if (success)
                    MonoSingleton<GameManager>.Instance.CompleteUpdate();
                else
                    Debug.LogError(message);
            });
        }
    }
}
