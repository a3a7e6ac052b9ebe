/*
 * Deals an immediate hit to the opposing team's base, sized as a fraction of that base's LifeMax.
 * It first plays a sound and spawns an effect at the base's position.
 */
using Framework;
using Project.Common;
using Project.Scene;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class OpponentBaseDirectAttackSkill : ISkill
    {
        float damageRate;
        int effectRid;
        int se1Rid;

        public OpponentBaseDirectAttackSkill(float damageRate, int effectRid, int se1Rid)
        {
            this.damageRate = damageRate;
            this.effectRid = effectRid;
            this.se1Rid = se1Rid;
        }

        public void Activate(TeamType teamType, BattleScene battleScene)
        {
            SingletonMonoBehaviour<SoundManager>.I.PlayMulltipleSE(se1Rid);

            var opponentBase = teamType == TeamType.Player ? battleScene.BattleField.EnemyBase : battleScene.BattleField.PlayerBase;
            // Example: LifeMax 5000 and damageRate 0.1 give 500; the int cast below drops any
            // fraction.
            var damage = opponentBase.LifeMax * damageRate;
            
            battleScene.EffectManager.InstantiateEffect(opponentBase.transform.position, effectRid, true, false);
            opponentBase.ApplyDamage((int)damage, true);
        }
    }
}
