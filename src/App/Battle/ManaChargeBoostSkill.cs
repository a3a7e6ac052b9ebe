/*
 * Player-only skill that plays its sound and then passes a duration and a charge-up rate to
 * ManaManager.SetupBoost. Enemy activation returns before the sound plays. The rate arrives
 * already scaled by SkillFactory; for example, 5000 becomes 0.5.
 */
using Framework;
using Project.Common;
using Project.Scene;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class ManaChargeBoostSkill : ISkill
    {
        float duration;
        float chargeUpRate;
        int se1Rid;

        public ManaChargeBoostSkill(float duration, float chargeUpRate, int se1Rid)
        {
            this.duration = duration;
            this.chargeUpRate = chargeUpRate;
            this.se1Rid = se1Rid;
        }

        public void Activate(TeamType teamType, BattleScene battleScene)
        {
            if (teamType == TeamType.Enemy) return;

            SingletonMonoBehaviour<SoundManager>.I.PlayMulltipleSE(se1Rid);

            battleScene.ManaManager.SetupBoost(duration, chargeUpRate);
        }
    }
}
