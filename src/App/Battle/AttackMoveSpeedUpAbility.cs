/*
 * Disappear ability that buffs nearby allies. It asks the unit manager for units within range of
 * the vanishing unit's x position. Each unit that is neither the caster nor already dead gets a
 * move-speed-up and an attack-speed-up effect, both with the same duration and rate. Each of the
 * two effects carries its own activation tag.
 */
using Project.Scene;
using System.Collections.Generic;

namespace Project.App.Battle
{
    /// <summary>
    /// エリアバフ化
    /// </summary>
    public sealed class AttackMoveSpeedUpAbility : IDisappearAbility
    {
        /// <summary>
        /// Search radius around the unit's x position. Duration and speedUpRate are shared by both
        /// buffs.
        /// </summary>
        private float range;
        private float duration;
        private float speedUpRate;

        public int DisappearEffectRID { get; private set; }

        public AttackMoveSpeedUpAbility(float range, float duration, float speedUpRate, int effectRid)
        {
            this.range = range;
            this.duration = duration;
            this.speedUpRate = speedUpRate;
            this.DisappearEffectRID = effectRid;
        }

        public void Activate(BattleScene battleScene, BattleUnit unit)
        {
            // ユニットのに周囲にいるユニットを取得
            List<BattleUnit> unitList = battleScene.UnitManager.GetTargetTeamUnit(unit.TeamType, unit.transform.position.x, range);

            // The query itself does not exclude the caster or dead units, so the loop filters them
            // out.
            for (int i = 0; i < unitList.Count; i++)
            {
                var targetUnit = unitList[i];

                if (targetUnit == unit)
                {
                    // 自分に付与しない
                    continue;
                }

                if (targetUnit.IsDead)
                {
                    // 既に死んでいたら適用しないようにする
                    continue;
                }

                // 動くスピードアップによる効果を取得した全てのユニットに付与する
                targetUnit.AddStatusEffect(new MoveSpeedUpStatusEffect(duration, speedUpRate, BaseStatusEffect.ActivationTag.DisappearAbilityMoveSpeedUP));

                // 攻撃速度アップによる効果を取得した全てのユニットに付与する
                targetUnit.AddStatusEffect(new AttackSpeedUpStatusEffect(duration, speedUpRate, BaseStatusEffect.ActivationTag.DisappearAbilityAttackSpeedUP));
            }
        }
    }
}
