/*
 * Copies column 0 of each config text row into a list and then releases the table; Get returns the
 * entry at the row constant's numeric position.
 */
using Framework;
using System.Collections.Generic;

namespace Project.Data
{
    public sealed class MasterConfigText
    {
        private List<int> textIdList = new List<int>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_config_text");
            for (int i = 0; i < db.Count; i++)
            {
                textIdList.Add(db.GetInt(i,0));
            }
            db.Release();
        }

        public int Get(Db.MasterConfigTextConst.ROW id) { return textIdList[(int)id]; }
    }
}
