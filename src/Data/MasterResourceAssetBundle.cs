/*
 * Loads asset bundle rows, each an ID, a file name and a resident flag, and returns a row by ID or
 * null.
 */
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
    public sealed class MasterResourceAssetBundle
    {
        public sealed class Data
        {
            public int ID { get; private set; }
            /// <summary>ファイル名</summary>
            public string FileName { get; private set; }
            /// <summary>常駐リソースか</summary>
            public bool IsResidentResource { get; private set; }

            public Data(int id, string fileName, bool isResidentResource)
            {
                ID = id;
                FileName = fileName;
                IsResidentResource = isResidentResource;
            }
        }

        private List<Data> dataList = new List<Data>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_resource_asset_bundle");
            for (int i = 0; i < db.Count; i++)
            {
                // Column 2 sets IsResidentResource only when it equals 1; every other number means
                // not resident.
                var data = new Data(db.GetInt(i, 0), db.GetStr(i, 1), db.GetInt(i, 2) == 1);

                dataList.Add(data);
            }
            db.Release();
        }

        /// <summary>
        /// Linear scan; the first row with a matching ID wins.
        /// </summary>
        public Data Get(int id) { return dataList.Find(x => x.ID == id); }
    }
}
