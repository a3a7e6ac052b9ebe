/*
 * Timed effect shown with the PowerUp icon that only stores Rate and an optional tag. Update just
 * advances elapsed time until the duration is reached.
 */
using Project.UI;
using UnityEngine;

namespace Project.App.Battle {
    public sealed class PowerUpStatusEffect : BaseStatusEffect {

        public override StatusEffectIcon.IconType IconType { get { return StatusEffectIcon.IconType.PowerUp; } }

        public float Rate { get; private set; }

        public PowerUpStatusEffect (float duration, float rate, ActivationTag tag = ActivationTag.None) : base(tag, duration) {
            Rate = rate;
        }


        public override void Update (BattleUnit unit) {

            ElapsedTime();

            return;
        }
    }
}
