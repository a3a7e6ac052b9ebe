/*
 * Empty summon ability; Activate does nothing and the effect id is always 0.
 */
using Project.Scene;

namespace Project.App.Battle
{
    /// <summary>
    /// 召喚アビリティなし
    /// </summary>
    public sealed class NoneSummonAbility : ISummonAbility
    {
        public int SummonEffectRID { get { return 0; } }

        public void Activate(BattleScene battleScene, BattleUnit unit)
        {
        }
    }
}
