/*
 * Passive ability with no summon behavior. The base class's hand-card power update still applies
 * with the given rate.
 */
using Project.Scene;

namespace Project.App.Battle
{
    /// <summary>
    /// その他アビリティなし
    /// </summary>
    public sealed class NoneOtherAbility : BaseOtherAbility
    {
        public NoneOtherAbility(float powerUpRate) : base(powerUpRate)
        {
        }
        public override void ActivateBySummon(BattleScene battleScene, BattleUnit unit)
        {
        }
    }
}
