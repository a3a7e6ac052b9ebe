/*
 * Attack ability that, on hit, may warp the unit passed in to one end of the battle line. Player
 * units go to the line's Left edge and units of any other team go to its Right edge.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Project.Common;
using Project.Scene;

namespace Project.App.Battle
{
    public sealed class OpponentUnitTeleportAbility : IAttackAbility
    {
        private readonly float rate;
        private readonly int warpEffectRid;
        private readonly int warpedEffectRid;

        public bool IsDirectAttack => false;
        public float DirectAttackDamageRate => 0;
        public bool IsTargetOnlyBase => false;
        public bool IsAsap => false;

        public OpponentUnitTeleportAbility(float rate, int warpEffectRid, int warpedEffectRid)
        {
            this.rate = rate;
            this.warpEffectRid = warpEffectRid;
            this.warpedEffectRid = warpedEffectRid;
        }

        public void ActivateBeforeAttack(BattleScene battleScene, BattleUnit unit) { }
        public void ActivateAfterAttack(BattleScene battleScene, BattleUnit unit, List<IDefender> hitList) { }

        public void ActivateHit(BattleScene battleScene, BattleUnit unit)
        {
            // Rolls 0 to 100 against the rate scaled to percent. With rate 0.25, a roll above 25
            // cancels, so about a quarter of hits go on; rate 1 lets every roll through.
            if(Random.Range(0f, 100f) > this.rate * 100f) return;
            // The roll comes first, so a dead unit still uses up a random value before returning.
            if(unit.IsDead) return;

            BattleLine battleLine = battleScene.BattleField.BattleLine;

            float posX = unit.TeamType.Equals(TeamType.Player) ? battleLine.Left : battleLine.Right;
            unit.Warp(posX, warpEffectRid, warpedEffectRid);
        }
    }
}
