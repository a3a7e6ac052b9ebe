/*
 * Summon ability that, for a Player unit, asks the card manager to add drawNum cards through
 * AddDefaultOverStackCard. Summoning an Enemy unit does nothing.
 */
using Framework;
using Project.Common;
using Project.Scene;
using UnityEngine;

namespace Project.App.Battle
{
    /// <summary>
    /// カードをドロー
    /// </summary>
    public sealed class DrawCardAbility : ISummonAbility
    {
        private int drawNum;

        public int SummonEffectRID { get; private set; }

        /// <summary>
        /// SummonEffectRID is only stored and exposed; Activate does not use it.
        /// </summary>
        public DrawCardAbility(int drawNum, int summonEffectRid)
        {
            this.drawNum = drawNum;
            SummonEffectRID = summonEffectRid;
        }

        public void Activate(BattleScene battleScene, BattleUnit unit)
        {
            if (unit.TeamType == TeamType.Enemy)
            {
                return;
            }
            
            battleScene.CardManager.AddDefaultOverStackCard(drawNum);
        }
    }
}
