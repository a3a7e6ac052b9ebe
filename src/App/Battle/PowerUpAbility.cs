/*
 * Attack ability that, before each attack, gives a timed power-up status to every living unit
 * GetTargetTeamUnit returns around the attacker's x position within range, except the attacker
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Project.Common;
using Project.Scene;

namespace Project.App.Battle
{
    public sealed class PowerUpAbility : IAttackAbility
    {
        private readonly float range;
        private readonly float duration;
        private readonly float powerUpRate;
        private readonly int effectRid;

        public bool IsDirectAttack => false;

        public float DirectAttackDamageRate => 0f;

        public bool IsTargetOnlyBase => false;
        public bool IsAsap => false;

        public PowerUpAbility(float range, float duration, float powerUpRate, int effectRid)
        {
            this.range = range;
            this.duration = duration;
            this.powerUpRate = powerUpRate;
            this.effectRid = effectRid;
        }

        /// <summary>
        /// 指定以外のユニットに攻撃力アップを付与する
        /// </summary>
        public void ActivateBeforeAttack(BattleScene battleScene, BattleUnit unit)
        {
            // The attacker's team type, x position and range decide which units are returned; the
            // attacker can be among them, which is why the loop checks for it.
            var targetTeamUnits = battleScene.UnitManager.GetTargetTeamUnit(unit.TeamType, unit.transform.position.x, range);
            for(int i = 0; i < targetTeamUnits.Count; i++)
            {
                var teamUnit = targetTeamUnits[i];
                if(teamUnit == unit || teamUnit.IsDead) continue;
                // A new PowerUpStatusEffect is built for each unit, so targets do not share one
                // instance. Each carries the duration, the rate and the AttackAbilityPowerUp
                // activation tag, with effectRid passed alongside.
                teamUnit.AddStatusEffect(new PowerUpStatusEffect(duration, powerUpRate, BaseStatusEffect.ActivationTag.AttackAbilityPowerUp), effectRid);
            }
        }

        public void ActivateAfterAttack(BattleScene battleScene, BattleUnit unit, List<IDefender> hitList) { }
        public void ActivateHit(BattleScene battleScene, BattleUnit unit) { }
    }
}
