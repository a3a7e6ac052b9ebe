/*
 * Attack ability that makes the unit overheat after a set number of attacks. It counts down before
 * each attack, and once the count reaches zero it adds an OverHeatStatusEffect after that attack
 * and restarts the count.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Project.Common;
using Project.Scene;

namespace Project.App.Battle
{
    /// <summary>
    /// クールダウン
    /// </summary>
    public sealed class CoolTimeAbility : IAttackAbility
    {
        public bool IsDirectAttack => false;
        public float DirectAttackDamageRate => 0;
        public bool IsTargetOnlyBase => false;
        public bool IsAsap => false;

        private readonly int attackCount;
        private readonly float coolTime;
        /// <summary>
        /// Counts down from attackCount. With attackCount 3 it goes 2, 1, 0, so the third attack
        /// triggers the overheat.
        /// </summary>
        int remainAttackCount;
        private readonly int effectRid;
        private readonly int se1Rid;

        public CoolTimeAbility(int attackCount, float coolTime, int effectRid, int se1Rid)
        {
            this.attackCount = attackCount;
            this.coolTime = coolTime;
            this.effectRid = effectRid;
            this.se1Rid = se1Rid;

            remainAttackCount = attackCount;
        }

        public void ActivateBeforeAttack(BattleScene battleScene, BattleUnit unit)
        {
            remainAttackCount--;
        }
        public void ActivateAfterAttack(BattleScene battleScene, BattleUnit unit, List<IDefender> hitList)
        {
            // Values of zero or below fall through, so an attackCount of 0 or less overheats after
            // every attack.
            if(remainAttackCount > 0) return;

            // The spawned effect object is handed to the status effect together with the cool
            // time.
            GameObject effObj = unit.InstantiateEffect(effectRid, true);
            unit.AddStatusEffect(new OverHeatStatusEffect(coolTime, effObj));
            SingletonMonoBehaviour<SoundManager>.I.PlayMulltipleSE(se1Rid);

            // Resetting here starts the next cycle of attackCount attacks.
            remainAttackCount = attackCount;
        }
        public void ActivateHit(BattleScene battleScene, BattleUnit unit) { }
    }
}
