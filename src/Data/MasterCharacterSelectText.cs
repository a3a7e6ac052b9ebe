/*
 * Loads the character select text IDs from column 0 of each row, in order; Get indexes that list
 * by the row constant, and a value past the last row throws.
 */
using Framework;
using System.Collections.Generic;

namespace Project.Data
{
    public sealed class MasterCharacterSelectText
    {
        private List<int> textIdList = new List<int>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_character_select_text");
            for (int i = 0; i < db.Count; i++)
            {
                textIdList.Add(db.GetInt(i,0));
            }
            db.Release();
        }

        public int Get(Db.MasterCharacterSelectTextConst.ROW id) { return textIdList[(int)id]; }
    }
}
