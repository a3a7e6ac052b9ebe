/*
 * Disappear ability that recovers the configured mana through the mana manager when a Player unit
 * disappears. Enemy units recover nothing, and the effect id is only exposed.
 */
using Project.Scene;

namespace Project.App.Battle
{
    /// <summary>
    /// マナ回復
    /// </summary>
    public sealed class ManaRecoveryAbility : IDisappearAbility
    {
        private int mana;

        public int DisappearEffectRID { get; private set; }

        public ManaRecoveryAbility(int mana, int effectRid)
        {
            this.mana = mana;
            this.DisappearEffectRID = effectRid;
        }

        public void Activate(BattleScene battleScene, BattleUnit unit)
        {
            if (unit.TeamType == TeamType.Enemy)
            {
                return;
            }

            battleScene.ManaManager.Recovery(this.mana);
        }
    }
}
