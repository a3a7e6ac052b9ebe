/*
 * Computes the damage from using a punishment item on a body part in a given game phase.
 * CalcDamage looks up the item-and-part row in the script data and the item's master record. It
 * multiplies the master base point by that phase's correction value. It returns the result in a
 * DamageInfo, along with the base point, the correction and the phase's reaction type.
 */
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Punishment
{
    public static class DamageCalculator
    {
        /// <summary>
        /// ダメージ計算を行う。
        /// </summary>
        /// <param name="scriptData">処罰データ</param>
        /// <param name="gamePhase">選択しているゲームフェーズ</param>
        /// <param name="itemId">処罰アイテムID</param>
        /// <param name="parts">体の部位</param>
        /// <returns>ダメージ計算結果</returns>
        public static DamageInfo CalcDamage(PunishmentReactionScriptData scriptData, int gamePhase, int itemId, PunishmentReactionScriptData.Parts parts)
        {
            // Each early exit returns default: zero damage, zero base point, zero correction and a
            // zero-valued ReactionType, so a failed lookup reads as zero damage.
            if (scriptData == null)
            {
                return default;
            }

            if (parts == PunishmentReactionScriptData.Parts.None)
            {
                return default;
            }

            var data = scriptData.GetData(itemId, parts);
            if (data == null)
            {
                return default;
            }

            var masterItem = SingletonMonoBehaviour<DataManager>.I.MasterPunishmentItem.Get(itemId);
            if (masterItem == null)
            {
                return default;
            }

            // gamePhase is 1-based, so it must be at least 1 and no greater than the lengths of
            // CollectVal and Reaction.
            var correctVal = data.CollectVal[gamePhase - 1]; // フェーズは1始まりなので-1をする
            // The cast truncates toward zero: a base point of 100 with correction 1.25 gives 125,
            // while 10 with 1.25 gives 12.5, stored as 12.
            return new DamageInfo((int)(masterItem.BasePoint * correctVal), masterItem.BasePoint, correctVal, data.Reaction[gamePhase - 1]);
        }

        public struct DamageInfo
        {
            public int damage;
            public int basePoint;
            public float correctVal;
            public PunishmentReactionScriptData.ReactionType reactionType;

            public DamageInfo(int damage, int basePoint, float correctVal, PunishmentReactionScriptData.ReactionType reactionType)
            {
                this.damage = damage;
                this.basePoint = basePoint;
                this.correctVal = correctVal;
                this.reactionType = reactionType;
            }
        }
    }
}
