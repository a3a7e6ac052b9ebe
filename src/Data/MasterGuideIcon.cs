/*
 * Loads each guide icon row as an ID plus three icon name strings from columns 1 to 3, and looks
 * rows up by that ID. Load appends without clearing the list, so calling it twice keeps duplicate
 * rows.
 */
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
    public sealed class MasterGuideIcon
    {
        public sealed class Data
        {
            public int ID { get; private set; }
            public string SwitchIcon { get; private set; }
            public string PCIcon { get; private set; }
            public string XboxIcon { get; private set; }

            public Data(int id, string switchIcon, string pcIcon, string xboxIcon)
            {
                ID = id;
                SwitchIcon = switchIcon;
                PCIcon = pcIcon;
                XboxIcon = xboxIcon;
            }
        }

        private List<Data> dataList = new List<Data>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_guide_icon");
            for (int i = 0; i < db.Count; i++)
            {
                var data = new Data(db.GetInt(i, 0), db.GetStr(i, 1), db.GetStr(i, 2), db.GetStr(i, 3));

                dataList.Add(data);
            }
            db.Release();
        }

        /// <summary>
        /// Linear search that returns the first row whose ID matches, or null when none does.
        /// </summary>
        public Data Get(int id) { return dataList.Find(x => x.ID == id); }
    }
}
