/*
 * Attack ability that heals the attacking unit after an attack that hit at least one defender.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Project.Common;
using Project.Scene;

namespace Project.App.Battle
{
    public sealed class LifeRecoveryByAttackAbility : IAttackAbility
    {
        private readonly float recoveryRate;
        private readonly int effectRid;

        public bool IsDirectAttack => false;

        public float DirectAttackDamageRate => 0f;

        public bool IsTargetOnlyBase => false;
        public bool IsAsap => false;
        
        public LifeRecoveryByAttackAbility(float recoveryRate, int effectRid)
        {
            this.recoveryRate = recoveryRate;
            this.effectRid = effectRid;
        }

        public void ActivateBeforeAttack(BattleScene battleScene, BattleUnit unit) { }
        public void ActivateAfterAttack(BattleScene battleScene, BattleUnit unit, List<IDefender> hitList) 
        {
            // An empty hit list means the attack connected with nothing, so no life is restored.
            if(hitList.Count <= 0) return;

            // Reads Power from UnitData rather than the unit's own Power property, then floors the
            // result, so Power 120 and rate 0.1 give 12.
            float recoveryValue = unit.UnitData.Power * this.recoveryRate;
            unit.RecoveryLife(Mathf.FloorToInt(recoveryValue), effectRid);
        }

        public void ActivateHit(BattleScene battleScene, BattleUnit unit) { }
    }
}
