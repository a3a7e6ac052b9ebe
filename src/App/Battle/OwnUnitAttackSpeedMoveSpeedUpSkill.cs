/*
 * Buffs the activating team's current units with two separate status effects of equal duration,
 * one for attack speed and one for move speed, after playing a sound. SkillFactory divides the
 * rates once by 100, so 30 becomes 0.3.
 */
using Framework;
using Project.Common;
using Project.Scene;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class OwnUnitAttackSpeedMoveSpeedUpSkill : ISkill
    {
        float duration;
        float attackSpeedUpRate;
        float moveSpeedUpRate;
        int effectRid;
        int se1Rid;

        public OwnUnitAttackSpeedMoveSpeedUpSkill(float duration, float attackSpeedUpRate, float moveSpeedUpRate, int effectRid, int se1Rid)
        {
            this.duration = duration;
            this.attackSpeedUpRate = attackSpeedUpRate;
            this.moveSpeedUpRate = moveSpeedUpRate;
            this.effectRid = effectRid;
            this.se1Rid = se1Rid;
        }

        public void Activate(TeamType teamType, BattleScene battleScene)
        {
            SingletonMonoBehaviour<SoundManager>.I.PlayMulltipleSE(se1Rid);

            battleScene.UnitManager.AddAttackSpeedUpStatusEffectToTargetTeamAllUnit(teamType, duration, attackSpeedUpRate, effectRid);
            // The move-speed buff gets no effect id, so effectRid on the attack-speed buff is the
            // only visual this skill attaches.
            battleScene.UnitManager.AddMoveSpeedUpStatusEffectToTargetTeamAllUnit(teamType, duration, moveSpeedUpRate);
        }
    }
}
