/*
 * Maps a local asset ID to its folder path, read from columns 0 and 1 of each row of the local
 * asset table.
 */
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
    public sealed class MasterResourceLocalAsset
    {
        public sealed class Data
        {
            public int ID { get; private set; }
            /// <summary>フォルダパス Resourcesのサブパス表記のため ai_resources/hoge/fugaのリソースはResources/ai_resources/hoge/fuga と記載する</summary>
            public string FolderPath { get; private set; }

            public Data(int id, string folderPath)
            {
                ID = id;
                FolderPath = folderPath;
            }
        }

        private List<Data> dataList = new List<Data>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_resource_local_asset");
            for (int i = 0; i < db.Count; i++)
            {
                var data = new Data(db.GetInt(i, 0), db.GetStr(i, 1));

                dataList.Add(data);
            }
            db.Release();
        }

        /// <summary>
        /// Returns the first matching row or null; the path string comes back exactly as stored,
        /// with nothing added or trimmed.
        /// </summary>
        public Data Get(int id) { return dataList.Find(x => x.ID == id); }
    }
}
