/*
 * Empty defense ability: its Life is 0, and Activate returns false without acting on the damage.
 */
using Project.Scene;

namespace Project.App.Battle
{
    /// <summary>
    /// 防御アビリティなし
    /// </summary>
    public class NoneDefenseAbility : IDefenseAbility
    {
        public int Life
        {
            get { return 0; }
        }

        public bool Activate(BattleScene battleScene, BattleUnit unit, int damage)
        {
            return false;
        }
    }
}
