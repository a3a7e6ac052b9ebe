/*
 * Summon ability that, for a Player unit, discards up to trashNum random unit cards from the hand
 * with the Dark effect. Enemy summons do nothing.
 */
using Framework;
using Project.Common;
using Project.Scene;
using static Project.UI.BattleCard;
using UnityEngine;

namespace Project.App.Battle
{
    /// <summary>
    /// 手札を消滅させる
    /// </summary>
    public sealed class TrashCardAbility : ISummonAbility
    {
        private int trashNum;

        public int SummonEffectRID { get; private set; }

        public TrashCardAbility(int trashNum, int summonEffectRid)
        {
            this.trashNum = trashNum;
            this.SummonEffectRID = summonEffectRid;
        }

        public void Activate(BattleScene battleScene, BattleUnit unit)
        {
            if (unit.TeamType == TeamType.Enemy)
            {
                return;
            }
            
            for (int i = 0; i < trashNum; i++)
            {
              
                // Stops early once the hand is empty: trashNum 3 with 2 cards discards both and
                // exits on the third pass. The hand count is read fresh on each pass, so every
                // random index stays in range.
                if (battleScene.CardManager.HandUnitNum <= 0)
                {
                    break;
                }

                // ランダムで手札から削除する
                int rand = Random.Range(0, battleScene.CardManager.HandUnitNum);

                battleScene.CardManager.Trash(battleScene.CardManager.HandUnitList[rand], DiscartdEffectType.Dark);
            }
        }
    }
}
