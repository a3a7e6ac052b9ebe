/*
 * Defense ability that passes a share of the damage a unit takes to the opposing base, then plays
 * the sound and spawns the effect on the unit. It returns false on every call, and its Life is
 * always 0.
 */
using Framework;
using Project.Common;
using Project.Scene;
using static Project.UI.BattleCard;

namespace Project.App.Battle
{
    /// <summary>
    /// ダメージリフレクション
    /// </summary>
    public sealed class DamageRefrectionAbility : IDefenseAbility
    {
        private float damageRate;
        private int effectRid;
        private int se1Rid;

        public int Life
        {
            get { return 0; }
        }

        public DamageRefrectionAbility(float damageRate, int effectRid, int se1Rid)
        {
            this.damageRate = damageRate;
            this.effectRid = effectRid;
            this.se1Rid = se1Rid;
        }

        /// <summary>
        /// The reflected amount is damage times the rate, truncated by the int cast: 25 damage at
        /// 0.5 reflects 12. Player units hit EnemyBase and Enemy units hit PlayerBase. The sound
        /// and effect play for any team.
        /// </summary>
        public bool Activate(BattleScene battleScene, BattleUnit unit, int damage)
        {
            // 被ダメージを反射する
            float reflectionDamage = damage * damageRate;
            switch (unit.TeamType)
            {
                case TeamType.Player:
                    battleScene.BattleField.EnemyBase.ApplyDamage((int)reflectionDamage);
                    break;
                case TeamType.Enemy:
                    battleScene.BattleField.PlayerBase.ApplyDamage((int)reflectionDamage);
                    break;
            }

            // SEの再生
            SoundManager.I.PlayMulltipleSE(se1Rid);

            // エフェクトを生成する
            unit.InstantiateEffect(effectRid, true);

            return false;
        }
    }
}
