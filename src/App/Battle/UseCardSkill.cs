/*
 * Player-only skill that plays a sound and then, up to cardNum times, uses a random card from the
 * hand at no cost through BattleScene.UseHandCardNoCost.
 */
using Framework;
using Project.Common;
using Project.Scene;
using Project.UI;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class UseCardSkill : ISkill
    {
        int cardNum;
        int se1Rid;

        public UseCardSkill(int cardNum, int se1Rid)
        {
            this.cardNum = cardNum;
            this.se1Rid = se1Rid;
        }

        public void Activate(TeamType teamType, BattleScene battleScene)
        {
            if (teamType == TeamType.Enemy) return;

            SingletonMonoBehaviour<SoundManager>.I.PlayMulltipleSE(se1Rid);

            for (var i = 0; i < cardNum; i++)
            {
                // The hand size is read again on each pass, so the loop stops early once the hand
                // is empty and the random index always fits the current hand.
                if (battleScene.CardManager.HandUnitNum <= 0) break;

                var idx = Random.Range(0, battleScene.CardManager.HandUnitNum);
                battleScene.UseHandCardNoCost(battleScene.CardManager.HandUnitList[idx], false, BattleCard.UseEffectType.Brown);
            }
        }
    }
}
