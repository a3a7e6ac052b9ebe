/*
 * Gives each unit the activating team has at that moment a regeneration effect that heals once per
 * RecoveryInterval. UnitManager converts recoveryRate into a whole heal amount from each unit's
 * LifeMax. The sound id is handed to the status effect instead of being played here.
 */
using Framework;
using Project.Common;
using Project.Scene;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class OwnUnitRegenerationSkill : ISkill
    {
        const float RecoveryInterval = 1;

        float duration;
        float recoveryRate;
        int effectRid;
        int se1Rid;

        public OwnUnitRegenerationSkill(float duration, float recoveryRate, int effectRid, int se1Rid)
        {
            this.duration = duration;
            this.recoveryRate = recoveryRate;
            this.effectRid = effectRid;
            this.se1Rid = se1Rid;
        }

        public void Activate(TeamType teamType, BattleScene battleScene)
        {
            battleScene.UnitManager.AddRegenerationStatusEffectToTargetTeamAllUnit(teamType, duration, RecoveryInterval, recoveryRate, effectRid, se1Rid);
        }
    }
}
