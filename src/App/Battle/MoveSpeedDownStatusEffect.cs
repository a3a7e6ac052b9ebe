/*
 * Timed effect shown with the SpeedDown icon that only stores Rate. Update just advances elapsed
 * time until the duration is reached.
 */
using Project.UI;
using UnityEngine;

namespace Project.App.Battle {
    public sealed class MoveSpeedDownStatusEffect : BaseStatusEffect {

        public override StatusEffectIcon.IconType IconType { get { return StatusEffectIcon.IconType.SpeedDown; } }

        public float Rate { get; private set; }


        public MoveSpeedDownStatusEffect (float duration, float rate) : base(ActivationTag.None, duration) {
            Rate = rate;
        }


        public override void Update (BattleUnit unit) {
            ElapsedTime();

            return;
        }
    }
}
