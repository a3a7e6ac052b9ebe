/*
 * Dash move ability. While active, it exposes a power-up rate and a move-speed-up rate, both zero
 * otherwise. Activate turns it on, plays the sound only when switching from off to on, and
 * replaces the effect object. The next DeactivateByAttack clears the rates and destroys the
 * effect. Ending the move state does not stop it, so the dash lasts until an attack deactivates
 * it.
 */
using Framework;
using Project.Common;
using UnityEngine;

namespace Project.App.Battle
{
    /// <summary>
    /// 突進
    /// </summary>
    public sealed class DashMoveAbility : IMoveAbility
    {
        /// <summary>
        /// Configured rates, copied into the public rate properties only while the dash is active.
        /// </summary>
        private float powerUpRate;
        private float moveSpeedUpRate;
        private int effectRid;
        private int se1Rid;
        private GameObject effectObj;

        /// <summary>
        /// Set once in the constructor; activation does not change it.
        /// </summary>
        public float MoveDuration { get; private set; }

        public bool IsActivate { get; private set; }

        public float PowerUpRate { get; private set; }
        public float MoveSpeedUpRate { get; private set; }
        public float DamageCutRate { get { return 0.0f; } }

        /// <summary>
        /// 突進アビリティを構築します。
        /// </summary>
        /// <param name="moveDuration">突進アビリティの有効な期間。</param>
        /// <param name="powerUpRate">突進アビリティによる攻撃力強化の割合。</param>
        /// <param name="moveSpeedUpRate">突進アビリティによる移動速度向上の割合。</param>
        public DashMoveAbility(float moveDuration, float powerUpRate, float moveSpeedUpRate, int effectRid, int se1Rid)
        {
            this.MoveDuration = moveDuration;
            this.powerUpRate = powerUpRate;
            this.moveSpeedUpRate = moveSpeedUpRate;
            this.effectRid = effectRid;
            this.se1Rid = se1Rid;
        }

        /// <summary>
        /// 移動態勢アビリティを有効にします。
        /// </summary>
        public void Activate(BattleUnit unit)
        {
            // The sound plays only on an off-to-on change. Repeated calls while already dashing
            // stay silent but still rebuild the effect.
            if (!this.IsActivate)
            {
                // SEの再生
                SoundManager.I.PlayMulltipleSE(se1Rid);
            }

            // 突進有効にする
            this.IsActivate = true;

            // 攻撃力強化を値を設定する
            this.PowerUpRate = powerUpRate;

            // 移動速度向上の値を設定する
            this.MoveSpeedUpRate = moveSpeedUpRate;


            if (effectObj != null)
            {
                GameObject.Destroy(effectObj);
            }
            effectObj = unit.InstantiateEffect(effectRid, false);
        }

        /// <summary>
        /// 攻撃アビリティによるアビリティを無効にします。
        /// </summary>
        public void DeactivateByAttack()
        {
            // When already off, this returns before touching the rates or the effect object.
            if (!this.IsActivate)
            {
                return;
            }

            // 突進する前にする
            this.IsActivate = false;

            // 元の値に戻す
            this.PowerUpRate = 0.0f;
            this.MoveSpeedUpRate = 0.0f;

            if (effectObj != null)
            {
                GameObject.Destroy(effectObj);
            }
        }

        /// <summary>
        /// 移動状態の終了の際含めたアビリティを無効にします。
        /// </summary>
        public void DeactivateByEndMoveState()
        {
            // 特に何もしない
        }
    }
}
