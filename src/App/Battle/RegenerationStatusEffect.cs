/*
 * Timed effect that restores its unit's life at a fixed interval, playing a sound each time.
 * remainInterval starts at zero, so the first recovery happens on the first Update.
 */
using Project.Common;
using Project.UI;
using UnityEngine;

namespace Project.App.Battle {
    public sealed class RegenerationStatusEffect : BaseStatusEffect {

        public override StatusEffectIcon.IconType IconType { get { return StatusEffectIcon.IconType.Regeneration; } }


        public RegenerationStatusEffect (float duration, float interval, int recoveryVal, int seRid) : base(ActivationTag.None, duration) {
            this.interval = interval;
            this.recoveryVal = recoveryVal;
            this.seRid = seRid;
            remainInterval = 0f;
        }


        public override void Update (BattleUnit unit) {

            ElapsedTime();

            // Adding interval rather than resetting keeps the rhythm. With interval 1, a remainder
            // of -0.02 becomes 0.98. At most one recovery happens per Update.
            remainInterval -= Time.deltaTime;

            //回復する
            if (remainInterval <= 0f) {
                SoundManager.I.PlayMulltipleSE(seRid);
                unit.RecoveryLife(recoveryVal, 0);
                remainInterval += interval;
            }
        }


        /// <summary> うける回復のインターバル </summary>
        private float interval;

        private float remainInterval;

        private int recoveryVal;

        private int seRid;
    }
}
