/*
 * Passive ability with no summon behavior. Its effect comes only from the base class's
 * status-effect update, using the given power-up rate.
 */
using Project.Scene;
using static Project.UI.BattleCard;

namespace Project.App.Battle
{
    /// <summary>
    /// パワー追加
    /// </summary>
    public sealed class HandCardAddPowerAbility : BaseOtherAbility
    {
        public HandCardAddPowerAbility(float powerUpRate) : base(powerUpRate)
        {
        }

        public override void ActivateBySummon(BattleScene battleScene, BattleUnit unit)
        {
        }
    }
}
