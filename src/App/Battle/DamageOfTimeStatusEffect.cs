/*
 * Timed effect that damages its unit at a fixed interval, playing a sound each time.
 * remainInterval starts at zero, so the first hit lands on the first Update.
 */
using Project.Common;
using Project.UI;
using UnityEngine;

namespace Project.App.Battle {
    public sealed class DamageOfTimeStatusEffect : BaseStatusEffect {

        public override StatusEffectIcon.IconType IconType { get { return StatusEffectIcon.IconType.DamageOfTime; } }


        public DamageOfTimeStatusEffect (float duration, float interval, int damageVal, int seRid) : base(ActivationTag.None, duration) {
            this.interval = interval;
            this.damageVal = damageVal;
            this.seRid = seRid;
            remainInterval = 0f;
        }


        public override void Update (BattleUnit unit) {

            ElapsedTime();

            // Adding interval rather than resetting keeps the rhythm. With interval 1, a remainder
            // of -0.02 becomes 0.98. At most one hit happens per Update.
            remainInterval -= Time.deltaTime;

            //ダメージが与えられる
            if (remainInterval <= 0f) {
                SoundManager.I.PlayMulltipleSE(seRid);
                unit.ApplyDamage(damageVal, true);
                remainInterval += interval;
            }
        }


        /// <summary> うけるダメージのインターバル </summary>
        private float interval;

        private float remainInterval;

        private int damageVal;

        private int seRid;
    }
}
