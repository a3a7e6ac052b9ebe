/*
 * Turns ability and parameter ids from the master data into ability objects for battle units, with
 * one factory method per ability category. Each method reads the category's ability row and
 * parameter row from the DataManager singleton and switches on the ability id. It then converts
 * the integer parameter columns to floats and passes them, with effect and sound resource ids from
 * the ability row, to a concrete ability constructor. Ids that match no case get the category's
 * None implementation, so no path returns null. The class keeps no state of its own.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;

namespace Project.App.Battle
{
    /// <summary>
    /// Parameter columns are stored as integers. Dividing by 100f once gives a plain value (250
    /// becomes 2.5), and dividing by 100f twice gives a fraction of one (2500 becomes 0.25), which
    /// is how rate columns are read.
    /// </summary>
    public static class AbilityFactory
    {
        public static ISummonAbility CreateSummonAbility(int abilityId, int paramId)
        {
            // Both rows are looked up before the switch, so they are fetched even when the id
            // falls through to NoneSummonAbility.
            MasterSummonAbility.Data ability = SingletonMonoBehaviour<DataManager>.I.MasterSummonAbility.Get(abilityId);
            MasterSummonAbilityParam.Data parameter = SingletonMonoBehaviour<DataManager>.I.MasterSummonAbilityParam.Get(paramId);

            switch(abilityId)
            {
                case (int)MasterSummonAbilityConst.ABILITY_ID.DrawCard:
                    // DrawCard and TrashCard pass Val1 unscaled as an int.
                    return new DrawCardAbility(parameter.Val1, ability.SummonEffectRID);
                case (int)MasterSummonAbilityConst.ABILITY_ID.TrashCard:
                    return new TrashCardAbility(parameter.Val1, ability.SummonEffectRID);
                case (int)MasterSummonAbilityConst.ABILITY_ID.TrashAllCard:
                    // TrashAllCard and SummonToFrontLine read no parameter column; only the summon
                    // effect id is used.
                    return new TrashAllCardAbility(ability.SummonEffectRID);
                case (int)MasterSummonAbilityConst.ABILITY_ID.SummonToFrontLine:
                    return new SummonToFrontLineAbility(ability.SummonEffectRID);
                case (int)MasterSummonAbilityConst.ABILITY_ID.AssaultOpponentBase:
                    // Val1 becomes a fraction, so 3000 gives 0.3; this case also passes the attack
                    // effect and the first sound id.
                    return new AssaultOpponentBaseAbility((parameter.Val1 / 100f) / 100f, ability.SummonEffectRID, ability.AttackEffectRID, ability.Se1RID);
            }
            
            return new NoneSummonAbility();
        }

        public static IMoveAbility CreateMoveAbility(int abilityId, int paramId)
        {
            MasterMoveAbility.Data ability = SingletonMonoBehaviour<DataManager>.I.MasterMoveAbility.Get(abilityId);
            MasterMoveAbilityParam.Data parameter = SingletonMonoBehaviour<DataManager>.I.MasterMoveAbilityParam.Get(paramId);

            switch(abilityId)
            {
                case (int)MasterMoveAbilityConst.ABILITY_ID.Dash:
                    // Each Dash column is divided once by 100: Val1 150 gives a move duration of
                    // 1.5, and Val2 20 gives a power-up rate of 0.2.
                    float moveDuration = parameter.Val1 / 100f;
                    float powerUpRate = parameter.Val2 / 100f;
                    float moveSpeedUpRate = parameter.Val3 / 100f;
                    return new DashMoveAbility(moveDuration, powerUpRate, moveSpeedUpRate, ability.EffectRID, ability.Se1RID);
                case (int)MasterMoveAbilityConst.ABILITY_ID.DamageCut:
                    return new DamageCutAbility((parameter.Val1 / 100f) / 100f, ability.EffectRID, ability.Se1RID);
            }

            return new NoneMoveAbility();
        }

        public static IAttackAbility CreateAttackAbility(int abilityId, int paramId)
        {
            MasterAttackAbility.Data ability = SingletonMonoBehaviour<DataManager>.I.MasterAttackAbility.Get(abilityId);
            MasterAttackAbilityParam.Data parameter = SingletonMonoBehaviour<DataManager>.I.MasterAttackAbilityParam.Get(paramId);

            switch(abilityId)
            {
                case (int)MasterAttackAbilityConst.ABILITY_ID.PowerUp:
                    // PowerUp takes range, duration and rate from Val1, Val2 and Val3, each
                    // divided by 100.
                    float rangeVal = parameter.Val1 / 100f;
                    float powerUpDurationVal = parameter.Val2 / 100f;
                    float powerUpRateVal = parameter.Val3 / 100f;
                    return new PowerUpAbility(rangeVal, powerUpDurationVal, powerUpRateVal, ability.Effect1RID);
                case (int)MasterAttackAbilityConst.ABILITY_ID.LifeRecoveryByAttack:
                    // Rate columns use the double division, so Val1 1000 gives 0.1, which
                    // LifeRecoveryByAttackAbility multiplies by the unit's power.
                    float recoveryByAttackRateVal = (parameter.Val1 / 100f) / 100f;
                    return new LifeRecoveryByAttackAbility(recoveryByAttackRateVal, ability.Effect1RID);
                case (int)MasterAttackAbilityConst.ABILITY_ID.LifeRecovery:
                    float recoveryRangeVal = parameter.Val1 / 100f;
                    // Val1 is the range (divided by 100) and Val2 the heal fraction (divided by
                    // 10000), so Val1 300 and Val2 1500 give 3 and 0.15.
                    float recoveryRateVal = (parameter.Val2 / 100f) / 100f;
                    return new LifeRecoveryAbility(recoveryRangeVal, recoveryRateVal, ability.Effect1RID);
                case (int)MasterAttackAbilityConst.ABILITY_ID.SkillGaugeRecovery:
                    // Val1 is passed unscaled as the gauge amount.
                    return new SkillGaugeRecoveryAbility(parameter.Val1, ability.Effect1RID, ability.Se1RID);
                case (int)MasterAttackAbilityConst.ABILITY_ID.SpeedDown:
                    // Val1 holds the rate and Val2 the time, but the constructor takes the time
                    // first, so the two locals are passed in the opposite order from the columns.
                    float speedDownRateVal = parameter.Val1 / 100f;
                    float speedDownTimeVal = parameter.Val2 / 100f;
                    return new SpeedDownAbility(speedDownTimeVal, speedDownRateVal, ability.Effect1RID);
                case (int)MasterAttackAbilityConst.ABILITY_ID.OpponentUnitTeleport:
                    // Val1 becomes a chance between 0 and 1; 2500 gives the 25 percent roll used
                    // in OpponentUnitTeleportAbility.
                    float warpProbVal = (parameter.Val1 / 100f) / 100f;
                    return new OpponentUnitTeleportAbility(warpProbVal, ability.Effect1RID, ability.Effect2RID);
                case (int)MasterAttackAbilityConst.ABILITY_ID.SelfDestruct:
                    float damageRateVal = (parameter.Val1 / 100f) / 100f;
                    return new SelfDestructAbility(damageRateVal, ability.Effect1RID);
                case (int)MasterAttackAbilityConst.ABILITY_ID.TargetOnlyOpponentBase:
                    // TargetOnlyOpponentBase uses neither the parameter row nor an effect id, only
                    // the first sound id.
                    return new TargetOnlyOpponentBaseAbility(ability.Se1RID);
                case (int)MasterAttackAbilityConst.ABILITY_ID.CoolTime:
                    // Val1 stays an integer attack count, and Val2 divided by 100 is the overheat
                    // length, so 3 and 200 mean an overheat lasting 2 after every third attack.
                    int count = parameter.Val1;
                    float coolTime = parameter.Val2 / 100f;
                    return new CoolTimeAbility(count, coolTime, ability.Effect1RID, ability.Se1RID);
            }

            return new NoneAttackAbility();
        }

        /// <summary>
        /// lifeMax comes from the caller, not from master data, and is only forwarded to
        /// ShieldAbility.
        /// </summary>
        public static IDefenseAbility CreateDefenseAbility(int abilityId, int paramId, int lifeMax)
        {
            MasterDefenseAbility.Data ability = SingletonMonoBehaviour<DataManager>.I.MasterDefenseAbility.Get(abilityId);
            MasterDefenseAbilityParam.Data parameter = SingletonMonoBehaviour<DataManager>.I.MasterDefenseAbilityParam.Get(paramId);

            switch(abilityId)
            {
                case (int)MasterDefenseAbilityConst.ABILITY_ID.Shield:
                    // Shield and DamageRefrection both read Val1 as a fraction, so 2000 gives 0.2.
                    float shieldValue = (parameter.Val1 / 100f) / 100f;
                    return new ShieldAbility(lifeMax, shieldValue, ability.EffectRID, ability.Se1RID, ability.Se2RID);
                case (int)MasterDefenseAbilityConst.ABILITY_ID.DamageRefrection:
                    float refrectionRate = (parameter.Val1 / 100f) / 100f;
                    return new DamageRefrectionAbility(refrectionRate, ability.EffectRID, ability.Se1RID);
            }

            return new NoneDefenseAbility();
        }

        public static IDisappearAbility CreateDisappearAbility(int abilityId, int paramId)
        {
            MasterDisappearAbility.Data ability = SingletonMonoBehaviour<DataManager>.I.MasterDisappearAbility.Get(abilityId);
            MasterDisappearAbilityParam.Data parameter = SingletonMonoBehaviour<DataManager>.I.MasterDisappearAbilityParam.Get(paramId);

            switch(abilityId)
            {
                case (int)MasterDisappearAbilityConst.ABILITY_ID.AttackSpeedUp:
                    float rangeVal = parameter.Val1 / 100f;
                    float durationVal = parameter.Val2 / 100f;
                    float speedUpRateVal = parameter.Val3 / 100f;
                    return new AttackMoveSpeedUpAbility(rangeVal, durationVal, speedUpRateVal, ability.EffectRID);
                case (int)MasterDisappearAbilityConst.ABILITY_ID.RandomSummon:
                    return new RandomSummonAbility(ability.EffectRID);
                case (int)MasterDisappearAbilityConst.ABILITY_ID.ManaRecovery:
                    int manaVal = parameter.Val1;
                    return new ManaRecoveryAbility(manaVal, ability.EffectRID);
            }

            return new NoneDisappearAbility();
        }

        public static IOtherAbility CreateOtherAbility(int abilityId, int paramId)
        {
            // Unlike the other methods, this one reads no ability row; the ability id only selects
            // the case.
            MasterOtherAbilityParam.Data parameter = SingletonMonoBehaviour<DataManager>.I.MasterOtherAbilityParam.Get(paramId);
            // The hand-card power rate comes from the fixed HandCardAddPowerAbilityID parameter
            // row, divided once by 100, whatever paramId is. Every result, NoneOtherAbility
            // included, receives it.
            float handCardPowerRate = SingletonMonoBehaviour<DataManager>.I.MasterOtherAbilityParam.Get(MasterOtherAbilityParam.HandCardAddPowerAbilityID).Val1 / 100f;

            switch(abilityId)
            {
                case (int)MasterOtherAbilityConst.ABILITY_ID.CostAddition:
                    // CostAddition passes Val1 of the paramId row unscaled.
                    return new CostAdditionAbility(parameter.Val1, handCardPowerRate);
                case (int)MasterOtherAbilityConst.ABILITY_ID.HandCardAddPower:
                    return new HandCardAddPowerAbility(handCardPowerRate);
            }

            return new NoneOtherAbility(handCardPowerRate);
        }
    }
}
