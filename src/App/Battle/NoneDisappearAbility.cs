/*
 * Empty disappear ability; Activate does nothing and the effect id is always 0.
 */
using Project.Scene;

namespace Project.App.Battle
{
    /// <summary>
    /// 消滅アビリティなし
    /// </summary>
    public sealed class NoneDisappearAbility : IDisappearAbility
    {
        public int DisappearEffectRID { get { return 0; } }

        public void Activate(BattleScene battleScene, BattleUnit unit)
        {
        }
    }
}
