// Stand-in for Unity's AssetBundle and its load requests: Unity's bundle format is not read here, so loading a bundle from memory gives null, as Unity does for data it cannot read.
namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            if (binary != null && binary.Length > 0) Debug.LogError("AssetBundle: the stand-in cannot read Unity bundle data");
            var request = new AssetBundleCreateRequest();
            request.Complete();
            return request;
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            var request = new AssetBundleRequest();
            request.Complete();
            return request;
        }

        // The bundle then compares equal to null, as an unloaded one does in Unity.
        public void Unload(bool unloadAllLoadedObjects) => Lifecycle.DestroyNow(this);
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; }
    }
}
