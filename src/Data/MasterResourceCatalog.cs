/*
 * Loads the resource catalog, where each row names a file and carries an asset type together with
 * both a local asset ID and an asset bundle ID. Rows are found by catalog ID; this class stores
 * both IDs and does not choose between them.
 */
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
    public sealed class MasterResourceCatalog
    {
        /// <summary>アセットタイプ</summary>
        public enum AssetType
        {
            /// <summary>未設定</summary>
            None = 0,
            /// <summary>ローカル登録情報</summary>
            Local,
            /// <summary>アセットバンドル登録情報</summary>
            AssetBundle,
        }

        public sealed class Data
        {
            public int ID { get; private set; }
            /// <summary>アセット種別ID ローカルならMasterResouceLocalAssetからアセットバンドルならMasterResourceAssetBundleからデータを取得</summary>
            public AssetType AssetType { get; private set; }
            /// <summary>ファイル名</summary>
            public string FileName { get; private set; }
            /// <summary>リソースID AssetTypeでLocalならこの値を使ってMasterResourceLocalAssetから読み込む</summary>
            public int LocalAssetID { get; private set; }
            /// <summary>アセットバンドルID AssetTypeでAssetBundleならこの値を使ってMasterResourceAssetBundleから読み込む</summary>
            public int AssetBundleID { get; private set; }

            public Data(int id, AssetType assetType, string fileName, int localAssetId, int assetBundleId)
            {
                ID = id;
                AssetType = assetType;
                FileName = fileName;
                LocalAssetID = localAssetId;
                AssetBundleID = assetBundleId;
            }
        }

        private List<Data> dataList = new List<Data>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_resource_catalog");
            for (int i = 0; i < db.Count; i++)
            {
                // Column 1 is cast to AssetType without a range check, so an unlisted number
                // yields an unnamed enum value; columns 3 and 4 are read for every row, whatever
                // its type.
                var data = new Data(db.GetInt(i, 0), (AssetType)db.GetInt(i, 1), db.GetStr(i, 2), db.GetInt(i, 3), db.GetInt(i, 4));

                dataList.Add(data);
            }
            db.Release();
        }

        /// <summary>
        /// Returns the first row whose ID matches, or null.
        /// </summary>
        public Data Get(int id) { return dataList.Find(x => x.ID == id); }
    }
}
