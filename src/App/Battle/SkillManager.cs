/*
 * Holds the player's skill gauge and the single skill it triggers. Setup sets the gauge limits and
 * gain amounts and builds the skill through SkillFactory. The Recovery methods fill the gauge from
 * elapsed time, unit card use and enemy kills, and ConsumeAll empties it. Recovery and ConsumeAll
 * notify one registered listener after changing the value.
 */
using Framework;
using Project.Scene;
using System;

using UnityEngine;

namespace Project.App.Battle
{
    public sealed class SkillManager : MonoBehaviour
    {
        float chargeMaxValue = 1;
        float chargeValue;
        float skillRecoveryValueTimeElapsed;
        float skillRecoveryValueUseUnitCard;
        float skillRecoveryValueEnemyUnitKill;
        Action onChangedChargeValue;

        ISkill characterSkill;

        /// <summary>
        /// Example: chargeValue 40 with chargeMaxValue 100 gives 0.4.
        /// </summary>
        public float ChargeRate => chargeValue / chargeMaxValue;

        public bool IsSkillGaugeMax => chargeMaxValue <= chargeValue;

        public void Setup(int skillId, int level, float battleInitSkillGauge, float skillGaugeMax, float skillRecoveryValueTimeElapsed, float skillRecoveryValueUseUnitCard, float skillRecoveryValueEnemyUnitKill)
        {
            chargeMaxValue = skillGaugeMax;
            chargeValue = battleInitSkillGauge;
            this.skillRecoveryValueTimeElapsed = skillRecoveryValueTimeElapsed;
            this.skillRecoveryValueUseUnitCard = skillRecoveryValueUseUnitCard;
            this.skillRecoveryValueEnemyUnitKill = skillRecoveryValueEnemyUnitKill;

            characterSkill = SkillFactory.CreateSkill(skillId, level);
        }

        public void ActivateSkill(BattleScene battleScene)
        {
            // The skill is always activated for the player's team.
            characterSkill.Activate(TeamType.Player, battleScene);
        }

        public void Recovery(float val)
        {
            // A full gauge ignores further gains and sends no notification.
            if(IsSkillGaugeMax == true)
            {
                return;
            }

            // Clamped to the range 0 to chargeMaxValue, so an overshoot stops at the maximum and a
            // negative value cannot push the gauge below zero.
            chargeValue = Mathf.Clamp(chargeValue + val, 0, chargeMaxValue);
            onChangedChargeValue?.Invoke();
        }

        public void RecoveryByTimeElapsed()
        {
            if (IsSkillGaugeMax == true)
            {
                return;
            }

            // Scaled by the frame time, so calling this once per frame adds
            // skillRecoveryValueTimeElapsed per second.
            Recovery(skillRecoveryValueTimeElapsed * Time.deltaTime);
        }

        public void RecoveryByUseUnitCard()
        {
            if (IsSkillGaugeMax == true)
            {
                return;
            }

            Recovery(skillRecoveryValueUseUnitCard);
        }

        public void RecoveryByEnemyUnitKill()
        {
            if (IsSkillGaugeMax == true)
            {
                return;
            }

            Recovery(skillRecoveryValueEnemyUnitKill);
        }


        public void RecoveryAll()
        {
            // Adding the full maximum always reaches it through the clamp, unless the gauge is
            // already full.
            Recovery(chargeMaxValue);
        }

        public void ConsumeAll()
        {
            chargeValue = 0;
            onChangedChargeValue?.Invoke();
        }

        public void OnChangedChargeValue(Action action)
        {
            // Replaces any earlier listener rather than adding to it.
            onChangedChargeValue = action;
        }
    }
}
