/*
 * Base for timed effects on a BattleUnit. Subclasses call ElapsedTime from their Update to add the
 * frame's delta time, and isFinish reports true once elapsed reaches duration, at once for a zero
 * or negative duration. Tag lets callers tell effects apart.
 */
using Project.UI;
using UnityEngine;

namespace Project.App.Battle {

    public abstract class BaseStatusEffect {

        public abstract StatusEffectIcon.IconType IconType { get; }

        public enum ActivationTag {
            None,
            DisappearAbilityAttackSpeedUP,
            DisappearAbilityMoveSpeedUP,
            AttackAbilityPowerUp,
            HandCardAddPowerAbility,
        }

        public ActivationTag Tag { get; private set; }



        public BaseStatusEffect (ActivationTag tag, float duration) {
            this.duration = duration;
            Tag = tag;
            elapsed = 0f;
        }


        public abstract void Update (BattleUnit unit);


        protected void ElapsedTime () {
            elapsed += Time.deltaTime;
        }


        public bool isFinish () {
            return duration <= elapsed;
        }


        protected float elapsed;

        protected float duration;
    }
}
