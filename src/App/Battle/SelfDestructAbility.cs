/*
 * Attack ability for a unit that attacks directly and as soon as possible, then destroys itself.
 * After the attack it spawns an effect at its position and takes damage equal to its maximum life.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Project.Common;
using Project.Scene;

namespace Project.App.Battle
{
    public sealed class SelfDestructAbility : IAttackAbility
    {
        private readonly int effectRid;

        public bool IsDirectAttack => true;

        /// <summary>
        /// Set once from the factory, where Val1 divided by 10000 gives, for example, 0.8 for 8000.
        /// </summary>
        public float DirectAttackDamageRate { get; private set; }
        public bool IsTargetOnlyBase => false;
        public bool IsAsap => true;

        public SelfDestructAbility(float atkDamageRate, int effectRid)
        {
            DirectAttackDamageRate = atkDamageRate;
            this.effectRid = effectRid;
        }

        public void ActivateBeforeAttack(BattleScene battleScene, BattleUnit unit) { }
        public void ActivateAfterAttack(BattleScene battleScene, BattleUnit unit, List<IDefender> hitList) 
        {
            // The effect is spawned first, while the unit is still in place; the last argument is
            // true only for player units.
            battleScene.EffectManager.InstantiateEffect(unit.transform.position, effectRid, true, unit.TeamType == TeamType.Player);
            unit.ApplyDamage(unit.UnitData.LifeMax);
        }

        public void ActivateHit(BattleScene battleScene, BattleUnit unit) { }
    }
}
