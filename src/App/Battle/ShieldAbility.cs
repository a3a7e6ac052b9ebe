/*
 * Defense ability that gives a unit a shield with its own life, set in the constructor to life
 * times lifeRate, floored. While the shield has life, it absorbs the hit, plays a hit or break
 * sound, spawns the effect and returns true. Once the shield is depleted, it returns false and
 * does nothing.
 */
using Framework;
using Project.Common;
using Project.Scene;
using static Project.UI.BattleCard;
using UnityEngine;

namespace Project.App.Battle
{
    /// <summary>
    /// 防御指令
    /// </summary>
    public sealed class ShieldAbility : IDefenseAbility
    {
        private int lifeMax;
        private int effectRid;
        private int se1Rid;
        private int se2Rid;

        public int Life { get; private set; }

        public ShieldAbility(int life, float lifeRate, int effectRid, int se1Rid, int se2Rid)
        {
            // Example: life 300 with lifeRate 0.25 gives a 75-point shield.
            this.lifeMax = Mathf.FloorToInt(life * lifeRate);
            this.Life = this.lifeMax;
            this.effectRid = effectRid;
            this.se1Rid = se1Rid;
            this.se2Rid = se2Rid;
        }

        public bool Activate(BattleScene battleScene, BattleUnit unit, int damage)
        {

            if (Life<=0)
            {
                return false;
            }

            // 現在の防御指令体力からダメージをマイナスする
            this.Life = Mathf.Clamp(Life - damage, 0, lifeMax);

            // Clamping stops the shield at 0. A hit of 100 against 40 remaining leaves 0 and plays
            // the break sound; the excess is not returned.
            if (Life<=0)
            {
                // 防御指令体力を使い果たしていたら破壊SEの再生
                SoundManager.I.PlayMulltipleSE(se2Rid);
            }
            else
            {
                // 防御指令体力が残っていたらダメージを受けた時のSEを再生
                SoundManager.I.PlayMulltipleSE(se1Rid);
            }

            // エフェクトを生成する
            unit.InstantiateEffect(effectRid, true);

            return true;
        }
    }
}
