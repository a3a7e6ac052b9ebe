/*
 * Tag-only effect with the PowerUp icon. Update never advances time, so isFinish stays false even
 * though the duration is one second.
 */
using Project.UI;
using UnityEngine;

namespace Project.App.Battle {
    public sealed class HandCardAddPowerAbilityStatusEffect : BaseStatusEffect {

        public override StatusEffectIcon.IconType IconType { get { return StatusEffectIcon.IconType.PowerUp; } }

        public HandCardAddPowerAbilityStatusEffect() : base(ActivationTag.HandCardAddPowerAbility, 1f) {
        }


        public override void Update(BattleUnit unit) {
            return;
        }
    }
}
