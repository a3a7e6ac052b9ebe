/*
 * Attack ability that limits its unit to attacking only the base through IsTargetOnlyBase, and
 * plays a sound before each attack. It is not a direct attack, and its after-attack and hit hooks
 * do nothing.
 */
using Framework;
using Project.Common;
using Project.Scene;
using System.Collections.Generic;

namespace Project.App.Battle
{
    /// <summary>
    /// 攻撃対象限定（敵ベース）
    /// </summary>
    public class TargetOnlyOpponentBaseAbility : IAttackAbility
    {
        private int se1Rid;

        public bool IsDirectAttack
        {
            get { return false; }
        }

        public float DirectAttackDamageRate
        {
            get { return 0.0f; }
        }

        public bool IsTargetOnlyBase { get { return true; } }

        public bool IsAsap { get { return false; } }

        public TargetOnlyOpponentBaseAbility(int se1Rid)
        {
            this.se1Rid = se1Rid;
        }

        /// <summary>
        /// The sound plays every time this hook runs, with no check on state or targets.
        /// </summary>
        public void ActivateBeforeAttack(BattleScene battleScene, BattleUnit unit)
        {
            SoundManager.I.PlayMulltipleSE(se1Rid);
        }

        public void ActivateAfterAttack(BattleScene battleScene, BattleUnit unit, List<IDefender> hitList)
        {
        }

        public void ActivateHit(BattleScene battleScene, BattleUnit unit)
        {
        }
    }
}
