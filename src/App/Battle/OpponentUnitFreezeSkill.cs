/*
 * Freezes the opposing team. It plays a sound, spawns a screen effect at the world origin, and
 * then gives each current unit of the other team a FreezeStatusEffect that carries its own debuff
 * effect object.
 */
using Framework;
using Project.Common;
using Project.Data;
using Project.Scene;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class OpponentUnitFreezeSkill : ISkill
    {
        float duration;
        int screenEffectRid;
        int debuffEffectRid;
        int se1Rid;


        public OpponentUnitFreezeSkill(float duration, int screenEffectRid, int debuffEffectRid, int se1Rid)
        {
            this.duration = duration;
            this.screenEffectRid = screenEffectRid;
            this.debuffEffectRid = debuffEffectRid;
            this.se1Rid = se1Rid;
        }

        public void Activate(TeamType teamType, BattleScene battleScene)
        {
            SingletonMonoBehaviour<SoundManager>.I.PlayMulltipleSE(se1Rid);

            var opponentTeamType = teamType == TeamType.Player ? TeamType.Enemy : TeamType.Player;
            // The last argument is true only when the player activated the skill; the screen
            // effect itself is spawned for either side.
            battleScene.EffectManager.InstantiateEffect(Vector3.zero, screenEffectRid, true, teamType == TeamType.Player);

            battleScene.UnitManager.AddFreezeStatusEffectToTargetTeamAllUnit(opponentTeamType, duration, debuffEffectRid);
        }
    }
}
