/*
 * Makes a whole team and its own base invincible for a duration. Each unit the team has at that
 * moment gets an InvincibleStatusEffect with its own visible effect, and the base gets one with no
 * effect object. Unlike the card skills, it runs for either team.
 */
using Framework;
using Project.Common;
using Project.Scene;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class InvincibleSkill : ISkill
    {
        float duration;
        int effectRid;
        int se1Rid;

        public InvincibleSkill(float duration, int effectRid, int se1Rid)
        {
            this.duration = duration;
            this.effectRid = effectRid;
            this.se1Rid = se1Rid;
        }

        public void Activate(TeamType teamType, BattleScene battleScene)
        {
            SingletonMonoBehaviour<SoundManager>.I.PlayMulltipleSE(se1Rid);

            var ownBase = teamType == TeamType.Player ? battleScene.BattleField.PlayerBase : battleScene.BattleField.EnemyBase;

            battleScene.UnitManager.AddInvincibleStatusEffectToTargetTeamAllUnit(teamType, duration, effectRid);
            ownBase.AddStatusEffect(new InvincibleStatusEffect(duration, null));
        }
    }
}
