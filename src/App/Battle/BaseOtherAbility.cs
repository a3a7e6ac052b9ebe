/*
 * Base class for passive abilities. Subclasses supply the summon-time behavior, and the shared
 * status-effect update toggles a hand-card power bonus. On each update, a Player unit checks
 * whether the card manager reports any unit with the HandCardAddPower ability. If one exists,
 * PowerUpRate takes the configured rate and the matching status effect is added once. Otherwise
 * the rate drops to zero and the effect is removed.
 */
using Project.Scene;
using Project.Db;

namespace Project.App.Battle
{
    /// <summary>
    /// その他アビリティ基底クラス
    /// </summary>
    public abstract class BaseOtherAbility : IOtherAbility
    {
        /// <summary>
        /// Configured rate. It is kept apart from PowerUpRate, which only exposes it while the
        /// condition holds.
        /// </summary>
        private float powerUpRate;

        public float PowerUpRate { get; private set; }

        public BaseOtherAbility(float powerUpRate)
        {
            this.powerUpRate = powerUpRate;
        }

        /// <summary>
        /// ステータス効果の更新時
        /// </summary>
        public void ActivateByUpdateStatusEffect(BattleScene battleScene, BattleUnit unit)
        {
            // Enemy units return here, before PowerUpRate or any status effect is touched.
            if (unit.TeamType == TeamType.Enemy)
            {
                return;
            }

            // オープン中の限りある手札にいるユニットに付与するのでパワーアップ
            bool exists = battleScene.CardManager.ExistsOtherAbilityUnit((int)MasterOtherAbilityConst.ABILITY_ID.HandCardAddPower);

            this.PowerUpRate = exists ? this.powerUpRate : 0.0f;
            if (exists==true)
            {
                // The existence check keeps repeated updates from stacking duplicate effects on
                // the unit.
                if (unit.ExistsStatusEffect(BaseStatusEffect.ActivationTag.HandCardAddPowerAbility)==false)
                {
                    unit.AddStatusEffect(new HandCardAddPowerAbilityStatusEffect());
                }
            }
            else
            {
                unit.RemoveStatusEffect(BaseStatusEffect.ActivationTag.HandCardAddPowerAbility);
            }
        }
        
        /// <summary>
        /// 召喚
        /// </summary>
        /// <param name="battleScene"></param>
        /// <param name="unit"></param>
        public abstract void ActivateBySummon(BattleScene battleScene, BattleUnit unit);
    }
}
