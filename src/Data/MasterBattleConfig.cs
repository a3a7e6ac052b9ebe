/*
 * Reads battle settings laid out one value per row in column 0, at fixed row positions, and stores
 * them as properties. Every value except InitMana is multiplied by 0.001, so stored integers
 * become fractions.
 */
using Project.Db;

namespace Project.Data
{
    /// <summary>
    /// バトルに関する設定情報
    /// </summary>
    public sealed class MasterBattleConfig
    {
        public float KnockBackDuration { get; private set; }

        public float KnockBackMoveDistance { get; private set; }

        public float AllKnockBackDuration { get; private set; }

        public float AllKnockBackMoveDistance { get; private set; }

        public float ManaChargeDuration { get; private set; }

        public int InitMana { get; private set; }

        public float BossHeatUpBgmDelay { get; private set; }

        public float RangeTypeGoodDamageCorrectVal { get; private set; }

        public float RangeTypeBadDamageCorrectVal { get; private set; }

        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_battle_config");

            // The row index selects the setting, so inserting a row shifts every later setting. A
            // stored 1500 becomes 1.5f here.
            KnockBackDuration = db.GetInt(0, 0) * 0.001f;
            KnockBackMoveDistance = db.GetInt(1, 0) * 0.001f;
            AllKnockBackDuration = db.GetInt(2, 0) * 0.001f;
            AllKnockBackMoveDistance = db.GetInt(3, 0) * 0.001f;
            ManaChargeDuration = db.GetInt(4, 0) * 0.001f;
            // InitMana is read as-is with no scaling: a stored 3 stays 3.
            InitMana = db.GetInt(5, 0);
            BossHeatUpBgmDelay = db.GetInt(6, 0) * 0.001f;
            RangeTypeGoodDamageCorrectVal = db.GetInt(7, 0) * 0.001f;
            RangeTypeBadDamageCorrectVal = db.GetInt(8, 0) * 0.001f;

            db.Release();
        }
    }
}
