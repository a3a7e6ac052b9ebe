/*
 * Move ability that grants damage reduction. Activate turns it on, exposes the configured
 * DamageCutRate, replaces any previous effect object and plays the sound. Attacking leaves it
 * active; only the end of the move state clears the flag, zeroes the rate and destroys the effect.
 * MoveDuration, PowerUpRate and MoveSpeedUpRate are always zero.
 */
using Framework;
using Project.Common;
using Project.Scene;
using UnityEngine;

namespace Project.App.Battle
{
    /// <summary>
    /// 防御態勢
    /// </summary>
    public sealed class DamageCutAbility : IMoveAbility
    {
        private float damageCutRate;
        private int effectRid;
        private int se1Rid;
        private GameObject effectObj;

        public float MoveDuration { get { return 0.0f; } }

        public bool IsActivate { get; private set; }

        public float PowerUpRate { get { return 0.0f; } }
        public float MoveSpeedUpRate { get { return 0.0f; } }
        public float DamageCutRate { get; private set; }

        public DamageCutAbility(float damageCutRate, int effectRid, int se1Rid)
        {
            this.damageCutRate = damageCutRate;
            this.effectRid = effectRid;
            this.se1Rid = se1Rid;
        }

        public void Activate(BattleUnit unit)
        {
            this.IsActivate = true;
            this.DamageCutRate = damageCutRate;

            // Destroying the old effect first keeps repeated activations from piling extra effects
            // on the unit.
            if (effectObj != null)
            {
                GameObject.Destroy(effectObj);
            }
            effectObj = unit.InstantiateEffect(effectRid, true);

            // SEの再生
            SoundManager.I.PlayMulltipleSE(se1Rid);
        }

        public void DeactivateByAttack()
        {
        }

        public void DeactivateByEndMoveState()
        {
            this.IsActivate = false;
            this.DamageCutRate = 0.0f;
            if (effectObj != null)
            {
                GameObject.Destroy(effectObj);
            }
        }
    }
}
