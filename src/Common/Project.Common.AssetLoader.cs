/*
 * Loads assets by resource ID in the background, either from the Resources folder or from
 * encrypted asset bundles in StreamingAssets, as the resource catalog master data directs.
 * LoadAsset only starts a coroutine and returns; callers poll IsLoading or ExistsAsset and then
 * fetch from the cache. The in-flight ID lists drop duplicate asset requests and make a second
 * request for a bundle that is still loading wait for the first one. Loaded assets and bundles
 * stay cached by ID until UnloadAssetBundle frees non-resident bundles and removes entries Unity
 * reports as destroyed.
 */
using Framework;

using Project.Data;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Project.Common
{
    /// <summary>
    /// アセットローダー
    /// </summary>
    public sealed partial class AssetLoader : SingletonMonoBehaviour<AssetLoader>
    {
        #region プロパティ
        /// <summary>
        /// Counts only assets still in flight; bundle loads that are not tied to an asset request
        /// are not included.
        /// </summary>
        public int LoadingCount { get { return loadingAssetList.Count; } }
        public bool IsLoading { get { return 0 < LoadingCount; } }

        #endregion

        #region 生成・破棄

        //----------------------------------------
        // 生成.
        // 空のゲームオブジェクトにアタッチして使用すること.
        //----------------------------------------
        private void Awake()
        {
            if (CheckInstance() == false)
            {
                return;
            }

            DontDestroyOnLoad(this.gameObject);

            this.gameObject.name = "AssetLoader";
        }
        #endregion

        #region public変数

        #endregion

        #region private変数

        // 読み込んだアセットを保持する
        Dictionary<int, Object> cacheList = new Dictionary<int, Object>();

        // 読み込んだバンドルデータを保持する
        Dictionary<int, AssetBundle> cacheAssetBundleList = new Dictionary<int, AssetBundle>();

        // 現在ロード中のアセットを保管しているリスト
        List<int> loadingAssetList = new List<int>();

        // 現在ロード中のアセットバンドルを保管しているリスト
        List<int> loadingAssetBundleList = new List<int>();

        #endregion

        #region パブリック関数

        //----------------------------------------
        // 引数のロード.
        //----------------------------------------
        public void LoadAsset(int rid)
        {
            // IDs of zero or below are treated as "no resource" and ignored.
            if (rid <= 0)
            {
                return;
            }

            // Already cached or already loading IDs are skipped, so repeated calls never start a
            // second coroutine for the same asset.
            if (ExistsAsset(rid) == true)
            {
                return;
            }

            if (IsLoadingAsset(rid) == true)
            {
                return;
            }

            var catalogData = DataManager.I.MasterResourceCatalog.Get(rid);

            // IDs missing from the catalog are silently dropped and never appear in the cache.
            if (catalogData == null)
            {
                return;
            }

            // Catalog entries with any other AssetType fall through without loading anything.
            switch (catalogData.AssetType)
            {
                case MasterResourceCatalog.AssetType.Local://リソースフォルダから読み込む.
                    StartCoroutine(LoadAssetFromResources(catalogData));
                    break;

                case MasterResourceCatalog.AssetType.AssetBundle://バンドルから読み込む.
                    StartCoroutine(LoadAssetFromAssetBundle(catalogData));
                    break;
            }
        }

        public void UnloadAssetBundle()
        {
            foreach (var value in cacheAssetBundleList)
            {
                var data = DataManager.I.MasterResourceAssetBundle.Get(value.Key);
                // Resident bundles stay loaded; Unload(true) also destroys assets that were loaded
                // from the unloaded bundle.
                if (data.IsResidentResource == false)
                {
                    value.Value.Unload(true);
                    print("アセットバンドル解放：" + data.FileName);
                }
            }

            // After Unload, Unity's overloaded equality reports the destroyed bundle as null, so
            // this sweep removes exactly the entries unloaded above; ToList copies first because a
            // dictionary cannot be modified while it is being enumerated.
            foreach (var k in cacheAssetBundleList.Where(x => x.Value == null).ToList())
            {
                cacheAssetBundleList.Remove(k.Key);
            }

            // Assets destroyed along with their bundle also compare equal to null now and are
            // dropped, so ExistsAsset returns false and a later LoadAsset reloads them.
            foreach (var k in cacheList.Where(x => x.Value == null).ToList())
            {
                cacheList.Remove(k.Key);
            }
        }

        //----------------------------------------
        // 引数のアセットが存在するか.
        //----------------------------------------
        public bool ExistsAsset(int rid)
        {
            return cacheList.ContainsKey(rid);
        }

        //----------------------------------------
        // 引数のアセットが読込中か.
        //----------------------------------------
        public bool IsLoadingAsset(int rid)
        {
            return loadingAssetList.Contains(rid);
        }

        //----------------------------------------
        // スプライト取得.
        //----------------------------------------
        public Sprite GetSprite(int rid)
        {
            var tex = GetAsset<Texture2D>(rid);
            if (tex == null)
            {
                return null;
            }
            else
            {
                // A new Sprite covering the whole texture with a centred pivot is created on every
                // call, so callers that need one sprite should keep it.
                return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }
        }

        #endregion

        #region プライベート関数

        //----------------------------------------
        // リソースフォルダからアセットの読み込み.
        //----------------------------------------
        IEnumerator LoadAssetFromResources(MasterResourceCatalog.Data catalogData)
        {
            // ロード開始したらリストにアセットIDを入れる
            loadingAssetList.Add(catalogData.ID);

            // 引数のカタログIDからローカルアセットIDを取得してフォルダパスを読み込む
            var resourcePath = DataManager.I.MasterResourceLocalAsset.Get(catalogData.LocalAssetID).FolderPath + catalogData.FileName;
            // The path is the local asset's folder path joined with the catalog file name, without
            // a separator added here.
            var req = Resources.LoadAsync(resourcePath);

            // アセットの読み込み
            while (req.isDone == false)
            {
                yield return null;
            }

            // A failed load leaves nothing in the cache, so ExistsAsset stays false and a later
            // LoadAsset call will try again.
            if (req.asset != null)
            {
                cacheList.Add(catalogData.ID, req.asset);
            }

            // このアセットの読み込み終了
            // もう使わないのでリストから削除する
            loadingAssetList.Remove(catalogData.ID);

            yield break;
        }

        //----------------------------------------
        // アセットのロード(アセットバンドルを使用).
        //----------------------------------------
        IEnumerator LoadAssetFromAssetBundle(MasterResourceCatalog.Data catalogData)
        {
            // Registered before the first yield so IsLoadingAsset already sees this ID while the
            // bundle is still loading.
            loadingAssetList.Add(catalogData.ID);

            // アセットバンドルリストのDataIDを取得する
            var assetData = DataManager.I.MasterResourceAssetBundle.Get(catalogData.AssetBundleID);

            // アセットバンドルを読み込み中のコルーチンが終了するまで待機
            yield return StartCoroutine(LoadAssetBundle(assetData));

            // 読み込んだアセットバンドル自体を取得する
            AssetBundle assetBundle;
            // A missing bundle means LoadAssetBundle logged a failure; the ID is cleared from the
            // loading list so IsLoading can fall back to false.
            if (cacheAssetBundleList.TryGetValue(assetData.ID, out assetBundle) == false)
            {
                loadingAssetList.Remove(catalogData.ID);
                yield break;
            }

            //アセットバンドルを非同期で読み込み
            AssetBundleRequest req = assetBundle.LoadAssetAsync(catalogData.FileName);

            while (req.isDone == false)
            {
                yield return null;
            }

            if (req.asset != null)
            {
                cacheList.Add(catalogData.ID, req.asset);
            }

            // このアセットの読み込み終了
            // もう使わないのでリストから削除する
            loadingAssetList.Remove(catalogData.ID);

            yield break;
        }

        //----------------------------------------
        // アセットバンドルの読込.
        //----------------------------------------
        IEnumerator LoadAssetBundle(MasterResourceAssetBundle.Data data)
        {
            // 既に読み込んだアセットは読み込まない
            if (cacheAssetBundleList.ContainsKey(data.ID) == true)
            {
                yield break;
            }

            // 既に読み込み中のコルーチンがあった場合はそのコルーチンを待機
            if (loadingAssetBundleList.Contains(data.ID) == true)
            {
                // Another coroutine owns this bundle load; this one polls each frame until the ID
                // leaves the list, whether that load succeeded or failed.
                while (loadingAssetBundleList.Contains(data.ID) == true)
                {
                    yield return null;
                }
            }
            else
            {
                // 読み込みスタート
                loadingAssetBundleList.Add(data.ID);


                // Bundle files are stored under a hashed form of their file name in
                // StreamingAssets.
                var bundlePath = Application.streamingAssetsPath + "/" + HashGenerator.GetHashedString(data.FileName);

                byte[] bytes = null;
                try
                {
                    // The file is read as text and decrypted into raw bundle bytes; a missing file
                    // or a decryption error ends up in the catch below.
                    bytes = AESCryption.DecryptToBytes(System.IO.File.ReadAllText(bundlePath));
                }
                catch (System.Exception e)
                {
                    Debug.LogError("アセットバンドルロード失敗：" + bundlePath + "\n" + e);
                    // Removing the ID on failure releases any coroutine waiting on this bundle;
                    // otherwise they would poll forever.
                    loadingAssetBundleList.Remove(data.ID);
                    yield break;
                }

                //アセットバンドルを非同期で読み込み
                AssetBundleCreateRequest req = AssetBundle.LoadFromMemoryAsync(bytes);

                while (req.isDone == false)
                {
                    yield return null;
                }

                var bundle = req.assetBundle;

                if (bundle == null)
                {
                    Debug.LogError("アセットバンドルロード失敗：" + bundlePath);
                    loadingAssetBundleList.Remove(data.ID);
                    yield break;
                }

                // Cached before leaving the loading list, so waiters that resume see the bundle
                // through TryGetValue.
                cacheAssetBundleList.Add(data.ID, bundle);


                // 読み込み中リストから削除
                loadingAssetBundleList.Remove(data.ID);

            }
        }

        #endregion

    }
}
