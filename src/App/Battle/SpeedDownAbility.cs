/*
 * Attack ability that slows whatever it hits. After an attack, each living defender in the hit
 * list gets an attack-speed-down and a move-speed-down effect with the same duration and rate. It
 * is never a direct attack and never limits targets to the base. Its before-attack and hit hooks
 * do nothing.
 */
using Project.Scene;
using System.Collections.Generic;

namespace Project.App.Battle
{
    /// <summary>
    /// 攻撃速度・移動速度ダウン
    /// </summary>
    public sealed class SpeedDownAbility : IAttackAbility
    {
        private float duration;
        private float speedDownRate;
        private int effectRid;

        public bool IsDirectAttack
        {
            get { return false; }
        }

        public float DirectAttackDamageRate
        {
            get { return 0.0f; }
        }

        public bool IsTargetOnlyBase { get { return false; } }

        public bool IsAsap { get { return false; } }

        public SpeedDownAbility(float duration, float speedDownRate, int effectRid)
        {
            this.duration = duration;
            this.speedDownRate = speedDownRate;
            this.effectRid = effectRid;
        }

        public void ActivateBeforeAttack(BattleScene battleScene, BattleUnit unit)
        {
        }

        public void ActivateAfterAttack(BattleScene battleScene, BattleUnit unit, List<IDefender> hitList)
        {
            // Only the attack-speed effect passes effectRid; the move-speed effect uses the
            // one-argument overload. On a base, both effects simply join its status list, because
            // BattleBase ignores the id.
            for (int i = 0; i < hitList.Count; i++)
            {
                var defender = hitList[i];

                if (defender.IsDead)
                {
                    // 既に死んでいたら適用しないようにする
                    continue;
                }

                // 攻撃速度スピードダウンを与える
                defender.AddStatusEffect(new AttackSpeedDownStatusEffect(duration, speedDownRate), effectRid);

                // 動くスピードスピードダウンを与える
                defender.AddStatusEffect(new MoveSpeedDownStatusEffect(duration, speedDownRate));
            }
        }

        public void ActivateHit(BattleScene battleScene, BattleUnit unit)
        {
        }
    }
}
