/*
 * Names the battle config table's single Define column and the row positions of battle tuning
 * values such as knockback, mana, BGM delay and damage correction.
 */
namespace Project.Db
{
    /// <summary>
    /// マスターバトルコンフィグ定数テーブル
    /// </summary>
    public sealed class MasterBattleConfigConst
    {
        public enum COLUMN
        {
            Define, // 判定用文字列
        }

        /// <summary>
        /// Rows are numbered from 0 in declaration order, so inserting a member shifts the value of
        /// every later row.
        /// </summary>
        public enum ROW
        {
            KnockBackDuration = 0,  // ノックバック時のDuration
            KnockBackMoveDistance,  // ノックバック時の移動距離
            AllKnockBackDuration,   // 全体ノックバックのDuration
            AllKnockBackMoveDistance,   // 全体ノックバックの移動距離
            ManaChargeDuration,     // マナチャージのDuration
            InitMana,               // 初期マナ量
            BossHeatUpBgmDelay,     // ボスの盛り上がり曲の再生までかかるデフォルト時間
            RangeTypeGoodDamageCorrectVal,  // SPに対して遠距離タイプが与えるダメージの補正率
            RangeTypeBadDamageCorrectVal,   // SPに対して遠距離タイプが与えるダメージの補正率
        }
    }
}
