/*
 * Skill that, when the player activates it, adds drawNum cards through the CardManager's
 * AddStackCard; activation for the enemy team does nothing.
 */
using Project.Scene;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class DrawCardSkill : ISkill
    {
        int drawNum;

        public DrawCardSkill(int drawNum)
        {
            this.drawNum = drawNum;
        }

        public void Activate(TeamType teamType, BattleScene battleScene)
        {
            if (teamType == TeamType.Enemy) return;

            battleScene.CardManager.AddStackCard(drawNum, true);
        }
    }
}
