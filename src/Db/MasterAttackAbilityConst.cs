/*
 * Names the attack ability table's columns, which hold an ID, name and description text IDs, and
 * effect and sound resource IDs. It also lists the fixed ability IDs.
 */
namespace Project.Db
{
    /// <summary>
    /// マスター攻撃アビリティ定数テーブル
    /// </summary>
    public sealed class MasterAttackAbilityConst
    {
        /// <summary>
        /// Members take implicit values 0 to 5 in declaration order, so reordering them changes
        /// every value.
        /// </summary>
        public enum COLUMN
        {
            ID,             // ID
            NameTextID,     // 名前テキストID
            DescriptTextID, // 説明テキストID
            Effect1RID,     // エフェクト1リソースID
            Effect2RID,     // エフェクト2リソースID
            Se1RID,         // SE1リソースID
        }

        /// <summary>ID (0 means none)</summary>
        public enum ABILITY_ID
        {
            PowerUp = 1,
            LifeRecoveryByAttack = 2,
            LifeRecovery = 3,
            SkillGaugeRecovery = 4,
            SpeedDown = 5,
            OpponentUnitTeleport = 6,
            SelfDestruct = 7,
            TargetOnlyOpponentBase = 8,
            CoolTime = 9,
        }
    }
}
