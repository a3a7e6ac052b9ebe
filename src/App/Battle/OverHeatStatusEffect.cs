/*
 * Timed effect shown with the OverHeat icon. It holds an optional visual object and destroys it
 * once elapsed time reaches the duration; nothing else is applied here.
 */
using Project.UI;
using UnityEngine;

namespace Project.App.Battle {
    public sealed class OverHeatStatusEffect : BaseStatusEffect {

        public override StatusEffectIcon.IconType IconType { get { return StatusEffectIcon.IconType.OverHeat; } }


        public OverHeatStatusEffect (float duration, GameObject effectObj) : base(ActivationTag.None, duration) {
            this.effectObj = effectObj;
        }


        public override void Update (BattleUnit unit) {

            ElapsedTime();

            if (isFinish() && effectObj != null) {
                Object.Destroy(effectObj);
            }

            return;
        }


        private GameObject effectObj;
    }
}
