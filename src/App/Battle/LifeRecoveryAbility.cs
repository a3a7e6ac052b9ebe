/*
 * Attack ability that, just before each attack, heals every living unit GetTargetTeamUnit returns
 * for the attacker's team type, x position and range, leaving the attacker itself out.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Project.Common;
using Project.Scene;

namespace Project.App.Battle
{
    public sealed class LifeRecoveryAbility : IAttackAbility
    {
        private readonly float range;
        private readonly float recoveryRate;
        private readonly int effectRid;

        public bool IsDirectAttack => false;

        public float DirectAttackDamageRate => 0f;

        public bool IsTargetOnlyBase => false;
        public bool IsAsap => false;

        public LifeRecoveryAbility(float range, float recoveryRate, int effectRid)
        {
            this.range = range;
            this.recoveryRate = recoveryRate;
            this.effectRid = effectRid;
        }

        public void ActivateBeforeAttack(BattleScene battleScene, BattleUnit unit)
        {
            var targetTeamUnits = battleScene.UnitManager.GetTargetTeamUnit(unit.TeamType, unit.transform.position.x, range);
            // The amount is computed once from the attacker's Power and floored per target, so
            // Power 200 and rate 0.15 give 30 life to each unit.
            float recoveryValue = unit.Power * this.recoveryRate;
            for(int i = 0; i < targetTeamUnits.Count; i++)
            {
                var teamUnit = targetTeamUnits[i];
                // The attacker can be in the returned list, so this check keeps it from healing
                // itself; dead units are passed over as well.
                if(teamUnit == unit || teamUnit.IsDead) continue;
                teamUnit.RecoveryLife(Mathf.FloorToInt(recoveryValue), effectRid);
            }
        }

        public void ActivateAfterAttack(BattleScene battleScene, BattleUnit unit, List<IDefender> hitList) { }
        public void ActivateHit(BattleScene battleScene, BattleUnit unit) { }
    }
}
