/*
 * Disappear ability that, when a Player unit disappears, picks one unit card from the hand at
 * random and plays it at no cost with the Gold effect. Enemy units and an empty hand do nothing.
 */
using Project.Scene;
using static Project.UI.BattleCard;
using UnityEngine;

namespace Project.App.Battle
{
    /// <summary>
    /// ランダムに召喚する
    /// </summary>
    public sealed class RandomSummonAbility : IDisappearAbility
    {
        public int DisappearEffectRID { get; private set; }
        
        public RandomSummonAbility(int effectRid)
        {
            DisappearEffectRID = effectRid;
        }
        
        public void Activate(BattleScene battleScene, BattleUnit unit)
        {
            if (unit.TeamType == TeamType.Enemy)
            {
                return;
            }

            if (battleScene.CardManager.HandUnitNum <= 0)
            {
                return;
            }
            
            // 手札にいるユニットからランダムで召喚する
            int rand = Random.Range(0,battleScene.CardManager.HandUnitNum);
            // Integer Random.Range excludes its upper bound, so rand is always a valid index: with
            // 3 cards it is 0, 1 or 2.
            battleScene.UseHandCardNoCost(battleScene.CardManager.HandUnitList[rand], true, UseEffectType.Gold);
        }
    }
}
