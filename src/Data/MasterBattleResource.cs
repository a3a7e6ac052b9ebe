/*
 * Reads six resource IDs from rows 0 to 5 of column 0 and keeps them as read-only properties. No
 * scaling is applied; each value is kept exactly as stored.
 */
using Project.Db;

namespace Project.Data
{
    /// <summary>
    /// バトルで使用するリソース
    /// </summary>
    public sealed class MasterBattleResource
    {
        public int BattleBaseHitEffectRID { get; private set; }

        public int BattleBaseExplosionEffectRID { get; private set; }

        public int BattleAuraEffectRID { get; private set; }

        public int BattleNormalEnemyCastleRID { get; private set; }

        public int BattleEliteEnemyCastleRID { get; private set; }

        public int BattleKnockBackEffectRID { get; private set; }

        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_battle_resource");

            // Rows are read by position, so the data's row order must match the order of these
            // assignments.
            BattleBaseHitEffectRID = db.GetInt(0, 0);
            BattleBaseExplosionEffectRID = db.GetInt(1, 0);
            BattleAuraEffectRID = db.GetInt(2, 0);
            BattleNormalEnemyCastleRID = db.GetInt(3, 0);
            BattleEliteEnemyCastleRID = db.GetInt(4, 0);
            BattleKnockBackEffectRID = db.GetInt(5, 0);

            db.Release();
        }
    }
}
