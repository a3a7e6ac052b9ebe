/*
 * Buffs the activating team's current units with a power-up and a critical-rate-up status effect
 * of the same duration, after playing a sound. Units spawned afterwards are not affected.
 */
using Framework;
using Project.Common;
using Project.Scene;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class OwnUnitPowerCriticalRateUpSkill : ISkill
    {
        float duration;
        float powerUpRate;
        float criticalUpRate;
        int effectRid;
        int se1Rid;

        public OwnUnitPowerCriticalRateUpSkill(float duration, float powerUpRate, float criticalUpRate, int effectRid, int se1Rid)
        {
            this.duration = duration;
            this.powerUpRate = powerUpRate;
            this.criticalUpRate = criticalUpRate;
            this.effectRid = effectRid;
            this.se1Rid = se1Rid;
        }

        public void Activate(TeamType teamType, BattleScene battleScene)
        {
            SingletonMonoBehaviour<SoundManager>.I.PlayMulltipleSE(se1Rid);

            battleScene.UnitManager.AddPowerUpStatusEffectToTargetTeamAllUnit(teamType, duration, powerUpRate, effectRid);
            // No effect id is passed here, so the power-up's effectRid is the only visual this
            // skill attaches.
            battleScene.UnitManager.AddCriticalRateUpStatusEffectToTargetTeamAllUnit(teamType, duration, criticalUpRate);
        }
    }
}
