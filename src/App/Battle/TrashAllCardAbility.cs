/*
 * Summon ability that, for a Player unit, discards every unit card in the hand with the Dark
 * effect. Enemy summons do nothing.
 */
using Project.Scene;
using static Project.UI.BattleCard;

namespace Project.App.Battle
{
    /// <summary>
    /// 手札を全て消滅させる
    /// </summary>
    public sealed class TrashAllCardAbility : ISummonAbility
    {
        public int SummonEffectRID { get; private set; }

        public TrashAllCardAbility(int summonEffectRid)
        {
            this.SummonEffectRID = summonEffectRid;
        }

        public void Activate(BattleScene battleScene, BattleUnit unit)
        {
            if (unit.TeamType == TeamType.Enemy)
            {
                return;
            }
            
            // The loop always trashes index 0 and re-reads HandUnitNum, so it ends only once each
            // Trash call has shrunk the hand to empty.
            while (battleScene.CardManager.HandUnitNum > 0)
            {
                battleScene.CardManager.Trash(battleScene.CardManager.HandUnitList[0], DiscartdEffectType.Dark);
            }
        }
    }
}
