/*
 * Passive ability that registers a summoned Player unit's unique id and cost amount with the card
 * manager; Enemy summons do nothing.
 */
using Project.Scene;

namespace Project.App.Battle
{
    /// <summary>
    /// 引数の数値分プラスする
    /// </summary>
    public sealed class CostAdditionAbility : BaseOtherAbility
    {
        /// <summary>
        /// Amount handed to the card manager together with the unit's id.
        /// </summary>
        private int cost;

        public CostAdditionAbility(int cost, float powerUpRate) : base(powerUpRate)
        {
            this.cost = cost;
        }

        public override void ActivateBySummon(BattleScene battleScene, BattleUnit unit)
        {
            if (unit.TeamType == TeamType.Enemy)
            {
                return;
            }
            
            // 召喚時、召喚限界回数を消費したら2に戻すためIDを保持
            battleScene.CardManager.RegisterCostAdditionUnit(unit.UnitData.UniqueID, cost);
        }
    }
}
