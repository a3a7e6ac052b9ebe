using UnityEngine;

namespace Project.Common
{
    public sealed partial class AssetLoader
    {
        //----------------------------------------
        // 読み込み済みアセット取得.
        // Returns null for an ID that is not cached (never loaded, still loading, or failed).
        //----------------------------------------
        public T GetAsset<T>(int rid) where T : Object
        {
            Object asset;
            if (cacheList.TryGetValue(rid, out asset) == false)
            {
                return null;
            }

            return asset as T;
        }
    }
}
