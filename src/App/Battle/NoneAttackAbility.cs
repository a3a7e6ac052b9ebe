/*
 * Attack ability with no effect: all flags are off, the damage rate is 0 and every hook is empty,
 * so AbilityFactory can return it for unknown ids and callers need no null check.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Project.Common;
using Project.Scene;

namespace Project.App.Battle
{
    public sealed class NoneAttackAbility : IAttackAbility
    {
        public bool IsDirectAttack => false;

        public float DirectAttackDamageRate => 0f;

        public bool IsTargetOnlyBase => false;
        public bool IsAsap => false;

        public void ActivateBeforeAttack(BattleScene battleScene, BattleUnit unit) { }

        public void ActivateAfterAttack(BattleScene battleScene, BattleUnit unit, List<IDefender> hitList) { }

        public void ActivateHit(BattleScene battleScene, BattleUnit unit) { }
    }
}
