/*
 * Names the battle resource table's RID column and the rows for hit, explosion, aura and knockback
 * effects and for enemy base objects.
 */
namespace Project.Db
{
    /// <summary>
    /// マスターバトルリソース定数テーブル
    /// </summary>
    public sealed class MasterBattleResourceConst
    {
        public enum COLUMN
        {
            RID,    // リソースID
        }

        /// <summary>
        /// Members take implicit values 0 to 5, so their order fixes the row index each one names.
        /// </summary>
        public enum ROW
        {
            BattleBaseHitEffectRID,     // 拠点ダメージ時のエフェクト
            BattleBaseExplosionEffectRID,   // 拠点破壊時のエフェクト
            BattleAuraEffectRID,        // オーラエフェクト
            BattleNormalEnemyCastleRID, // ノーマルエネミー拠点オブジェクト
            BattleEliteEnemyCastleRID, // エリートエネミー拠点オブジェクト
            BattleKnockBackEffectRID,   // ノックバックエフェクト
        }
    }
}
