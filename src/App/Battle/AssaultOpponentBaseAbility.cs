/*
 * Summon ability that hits the opposing team's base directly. On Activate it turns the summoned
 * unit's Power and the configured rate into a damage value, applies it to the base on the other
 * side, spawns the attack effect on that base and plays the sound. Activate keeps no state between
 * calls, so each summon deals the same fraction of the unit's current Power.
 */
using Framework;
using Project.Common;
using Project.Scene;
using UnityEngine;

namespace Project.App.Battle
{
    /// <summary>
    /// 突撃（相手ベースに直接攻撃）
    /// </summary>
    public sealed class AssaultOpponentBaseAbility : ISummonAbility
    {
        /// <summary>
        /// Fraction of the unit's Power that is dealt to the opposing base.
        /// </summary>
        private float atkDamageRate;
        private int atkEffectRid;
        private int se1Rid;

        public int SummonEffectRID { get; private set; }

        public AssaultOpponentBaseAbility(float atkDamageRate, int summonEffectRid, int atkEffectRid, int se1Rid)
        {
            this.atkDamageRate = atkDamageRate;
            this.atkEffectRid = atkEffectRid;
            this.SummonEffectRID = summonEffectRid;
            this.se1Rid = se1Rid;
        }

        public void Activate(BattleScene battleScene, BattleUnit unit)
        {
            // ダメージを算出
            int damage = Mathf.FloorToInt(unit.Power * atkDamageRate);

            // Damage is Power times the rate, floored: Power 150 at rate 0.5 gives 75. A Player
            // unit damages EnemyBase and an Enemy unit damages PlayerBase. Any other TeamType
            // falls through the switch and does nothing.
            switch (unit.TeamType)
            {
                case TeamType.Player:
                    // 相手ベースにダメージを与える
                    battleScene.BattleField.EnemyBase.ApplyDamage(damage);
                    // エフェクト
                    battleScene.BattleField.EnemyBase.InstantiateEffect(atkEffectRid, true);
                    // SE
                    SoundManager.I.PlayMulltipleSE(se1Rid);
                    break;
                case TeamType.Enemy:
                    // 相手ベースにダメージを与える
                    battleScene.BattleField.PlayerBase.ApplyDamage(damage);
                    // エフェクト
                    battleScene.BattleField.PlayerBase.InstantiateEffect(atkEffectRid, true);
                    // SE
                    SoundManager.I.PlayMulltipleSE(se1Rid);
                    break;
            }
        }
    }
}
