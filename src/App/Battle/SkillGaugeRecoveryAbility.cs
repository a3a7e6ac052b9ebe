/*
 * Attack ability that, before each attack by a non-enemy unit, adds recoveryVal to the scene's
 * skill gauge and plays the charge effect, a unit effect and a sound.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Project.Common;
using Project.Scene;

namespace Project.App.Battle
{
    public sealed class SkillGaugeRecoveryAbility : IAttackAbility
    {
        private readonly int recoveryVal;
        private readonly int effectRid;
        private readonly int se1Rid;

        public bool IsDirectAttack => false;

        public float DirectAttackDamageRate => 0f;

        public bool IsTargetOnlyBase => false;
        public bool IsAsap => false;

        public SkillGaugeRecoveryAbility(int recoveryVal, int effectRid, int se1Rid)
        {
            this.recoveryVal = recoveryVal;
            this.effectRid = effectRid;
            this.se1Rid = se1Rid;
        }

        public void ActivateBeforeAttack(BattleScene battleScene, BattleUnit unit)
        {
            // Enemy units return before any step, so their attacks never touch the shared
            // SkillManager or SkillView.
            if(unit.TeamType == TeamType.Enemy) return;
            // recoveryVal is Val1 from the parameter row, unscaled.
            battleScene.SkillManager.Recovery(recoveryVal);
            battleScene.SkillView.PlayChargeEffect();
            unit.InstantiateEffect(effectRid, true);

            SingletonMonoBehaviour<SoundManager>.I.PlayMulltipleSE(se1Rid);
        }

        public void ActivateAfterAttack(BattleScene battleScene, BattleUnit unit, List<IDefender> hitList) { }
        public void ActivateHit(BattleScene battleScene, BattleUnit unit) { }
    }
}
