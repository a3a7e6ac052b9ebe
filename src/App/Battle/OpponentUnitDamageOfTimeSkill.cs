/*
 * Puts a damage-over-time status effect on every unit the opposing team has at activation time,
 * ticking once per DamageInterval. UnitManager turns damageRate into a per-unit amount from each
 * unit's LifeMax. The sound id is passed along to the effect rather than played here.
 */
using Project.Scene;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class OpponentUnitDamageOfTimeSkill : ISkill
    {
        const float DamageInterval = 1;

        float duration;
        float damageRate;
        int effectRid;
        int se1Rid;

        public OpponentUnitDamageOfTimeSkill(float duration, float damageRate, int effectRid, int se1Rid)
        {
            this.duration = duration;
            this.damageRate = damageRate;
            this.effectRid = effectRid;
            this.se1Rid = se1Rid;
        }

        public void Activate(TeamType teamType, BattleScene battleScene)
        {
            var opponentTeamType = teamType == TeamType.Player ? TeamType.Enemy : TeamType.Player;

            battleScene.UnitManager.AddDamageOfTimeStatusEffectToTargetTeamAllUnit(opponentTeamType, duration, DamageInterval, damageRate, effectRid, se1Rid);
        }
    }
}
