/*
 * Builds the ISkill for a skill id and level from master data. The skill record's EffectType picks
 * the class, and the per-level param record supplies Val1 to Val3, which are scaled here before
 * any constructor sees them. Durations and the power, critical and speed rates are divided by 100
 * once; damage, recovery, charge and base-attack rates are divided by 100 twice, giving plain
 * multipliers. Effect and sound resource ids come from the skill record, not the level record.
 */
using Framework;
using Project.Common;
using Project.Data;
using UnityEngine;

namespace Project.App.Battle
{
    public static class SkillFactory
    {
        public static ISkill CreateSkill(int id, int level)
        {
            var masterData = SingletonMonoBehaviour<DataManager>.I.MasterSkill.Get(id);
            var masterParamData = SingletonMonoBehaviour<DataManager>.I.MasterSkillParam.Get(id, level);

            // An EffectType not matched by any case falls through to the default and yields null.
            switch (masterData.EffectType)
            {
                //プレイヤーのユニットパワー、クリティカル率UP
                case MasterSkill.EffectType.PlayerUnitPowerCriticalRateUp:
                {
                    // Example: Val1 500 gives duration 5.0, and Val2 20 gives powerUpRate 0.2.
                    var duration = masterParamData.Val1 / 100.0f;
                    var powerUpRate = masterParamData.Val2 / 100.0f;
                    var criticalUpRate = masterParamData.Val3 / 100.0f;
                    return new OwnUnitPowerCriticalRateUpSkill(duration, powerUpRate, criticalUpRate, masterData.Effect1RID, masterData.Se1RID);
                }

                //カード引く
                case MasterSkill.EffectType.DrawCard:
                    {
                        // Val1 is used unscaled as the number of cards to draw.
                        var num = masterParamData.Val1;
                        return new DrawCardSkill(num);
                    }

                //相手のユニット継続ダメージ
                case MasterSkill.EffectType.EnemyUnitDamageOfTime:
                    {
                        var duration = masterParamData.Val1 / 100.0f;
                        // Divided twice: Val2 250 gives 0.025. UnitManager multiplies this by each
                        // unit's LifeMax, so a unit with LifeMax 1000 takes 25 per tick.
                        var damageRate = masterParamData.Val2 / 100.0f / 100.0f;
                        return new OpponentUnitDamageOfTimeSkill(duration, damageRate, masterData.Effect1RID, masterData.Se1RID);
                    }

                //プレイヤーのユニットHP自動回復
                case MasterSkill.EffectType.PlayerUnitLifeRegeneration:
                    {
                        var duration = masterParamData.Val1 / 100.0f;
                        // Divided twice like the damage rate: Val2 250 gives 0.025, which heals a
                        // unit with LifeMax 800 by 20 per tick.
                        var recoveryRate = masterParamData.Val2 / 100.0f / 100.0f;
                        return new OwnUnitRegenerationSkill(duration, recoveryRate, masterData.Effect1RID, masterData.Se1RID);
                    }

                //プレイヤーのユニット攻撃速度、移動速度UP
                case MasterSkill.EffectType.PlayerUnitAttackSpeedMoveSpeedUp:
                    {
                        var duration = masterParamData.Val1 / 100.0f;
                        // Divided once: Val2 30 gives an attack speed rate of 0.3.
                        var attackSpeedUpRate = masterParamData.Val2 / 100.0f;
                        var moveSpeedUpRate = masterParamData.Val3 / 100.0f;
                        return new OwnUnitAttackSpeedMoveSpeedUpSkill(duration, attackSpeedUpRate, moveSpeedUpRate, masterData.Effect1RID, masterData.Se1RID);
                    }

                //相手のユニットフリーズ（移動速度、攻撃速度低下）
                case MasterSkill.EffectType.EnemyUnitFreeze:
                    {
                        var duration = masterParamData.Val1 / 100.0f;
                        // Only Val1 is read. Effect1RID goes to the screen effect and Effect2RID
                        // to the per-unit debuff.
                        return new OpponentUnitFreezeSkill(duration, masterData.Effect1RID, masterData.Effect2RID, masterData.Se1RID);
                    }

                //ランダムでカード使用
                case MasterSkill.EffectType.UseCard:
                    {
                        // Val1 is used unscaled as the number of hand cards to use.
                        var num = masterParamData.Val1;
                        return new UseCardSkill(num, masterData.Se1RID);
                    }

                //プレイヤーのマナ回復率、回復量増加
                case MasterSkill.EffectType.ManaChargeBoostSkill:
                    {
                        var duration = masterParamData.Val1 / 100.0f;
                        // Divided twice: Val2 5000 gives a chargeUpRate of 0.5.
                        var chargeUpRate = masterParamData.Val2 / 100.0f / 100.0f;

                        return new ManaChargeBoostSkill(duration, chargeUpRate, masterData.Se1RID);
                    }

                //プレイヤーユニットの無敵
                case MasterSkill.EffectType.PlayerInvincible:
                    {
                        // Only a duration is read; the remaining param values are not used by this
                        // skill.
                        var duration = masterParamData.Val1 / 100.0f;
                        return new InvincibleSkill(duration, masterData.Effect1RID, masterData.Se1RID);
                    }

                //相手の本陣に直接ダメージ
                case MasterSkill.EffectType.EnemyBaseDirectAttack:
                    {
                        // Divided twice: Val1 1000 gives 0.1, so a base with LifeMax 5000 takes
                        // 500.
                        var damageRate = masterParamData.Val1 / 100.0f / 100.0f;

                        return new OpponentBaseDirectAttackSkill(damageRate, masterData.Effect1RID, masterData.Se1RID);
                    }

                default: return null;
            }
        }
    }
}
