/*
 * Computes the damage of one hit. CalcDamage sends direct attacks to a formula of buffed power
 * times DirectAttackDamageRate, which never crits. Other attacks multiply buffed power by a
 * range-type factor and double the result on a critical. Both paths then remove the defender's
 * DamageCutRate share, clamp at zero, force zero against invincible defenders and truncate to an
 * int inside DamageInfo.
 */
using Framework;
using Project.Common;
using Project.Data;
using System.Collections.Generic;
using UnityEngine;

namespace Project.App.Battle
{
	/// <summary>
	/// ダメージ計算クラス
	/// </summary>
	public static class DamageCalculator
	{
		/// <summary>
		/// ダメージ計算
		/// </summary>
		/// <param name="attacker">攻撃側情報</param>
		/// <param name="defender">防御側情報</param>
		public static DamageInfo CalcDamage(IAttacker attacker, IDefender defender)
		{
			if (attacker.AttackAbility.IsDirectAttack)
			{
				return CalcDirectAttackDamage(attacker, defender);
			}
			else
			{
				return CalcNormalAttackDamage(attacker, defender);
			}
		}

		/// <summary>
		/// 通常攻撃時のダメージ計算
		/// </summary>
		/// <param name="attacker">攻撃側情報</param>
		/// <param name="defender">防御側情報</param>
		private static DamageInfo CalcNormalAttackDamage(IAttacker attacker, IDefender defender)
		{
			// 攻撃力倍率
			float power = attacker.Power * GetTotalRate(attacker.PowerUpRateList);

			// クリティカル
			bool isCritical = CheckCritical(attacker.CriticalRate * GetTotalRate(attacker.CriticalUpRateList));

			// 間合いによるダメージ補正
			float rangeRate = GetDamageCollectValByRangeType(attacker.RangeType, defender.RangeType);

			// ダメージ量を求める
			float damage = power * rangeRate * (isCritical ? 2f : 1f);

			// ダメージカット
			float damageCut = damage * defender.DamageCutRate;
			// Example: damage of 120 with a DamageCutRate of 0.25 cuts 30, leaving 90; a rate
			// above 1 is clamped to 0 rather than going negative.
			damage = Mathf.Clamp(damage - damageCut, 0f, float.MaxValue);

			// 無敵の場合は0固定
			if (defender.IsInvincible)
			{
				damage *= 0f;
			}

			// The cast truncates, so 89.9 becomes 89, and any damage under 1 becomes 0, which
			// makes IsDamaged false.
			return new DamageInfo((int)damage, isCritical);
		}

		/// <summary>
		/// 直接攻撃時のダメージ計算
		/// </summary>
		/// <param name="attacker">攻撃側情報</param>
		/// <param name="defender">防御側情報</param>
		private static DamageInfo CalcDirectAttackDamage(IAttacker attacker, IDefender defender)
		{
			// ダメージを求める
			float damage = attacker.Power * GetTotalRate(attacker.PowerUpRateList) * attacker.AttackAbility.DirectAttackDamageRate;

			// ダメージカット
			float damageCut = damage * defender.DamageCutRate;
			damage = Mathf.Clamp(damage - damageCut, 0f, float.MaxValue);

			// 無敵の場合は0固定
			if (defender.IsInvincible)
			{
				damage *= 0f;
			}

			// Direct attacks always report a non-critical hit.
			return new DamageInfo((int)damage, false);
		}

		/// <summary>
		/// クリティカル計算
		/// </summary>
		/// <param name="criticalRate"></param>
		private static bool CheckCritical(float criticalRate)
		{
			// The rate is a percentage on a 0 to 100 roll: a rate of 25 crits when the roll is 25
			// or less, and 100 or more always crits.
			return Random.Range(0f, 100f) <= criticalRate;
		}

		/// <summary>
		/// リスト内のバフ合計値を求める
		/// </summary>
		/// <param name="list"></param>
		private static float GetTotalRate(List<float> list)
		{
			// Rates multiply rather than add: a list of [1.2, 1.5] gives 1.8, and an empty list
			// gives 1.
			float ret = 1f;
			foreach (float value in list)
			{
				ret *= value;
			}
			return ret;
		}

		/// <summary>
		/// 間合いタイプによるダメージ補正計算
		/// </summary>
		/// <param name="attacker">攻撃側</param>
		/// <param name="deffender">防御側</param>
		private static float GetDamageCollectValByRangeType(MasterUnit.RangeType attacker, MasterUnit.RangeType deffender)
		{
			// A None range on either side means the factor is neutral.
			if(attacker == MasterUnit.RangeType.None || deffender == MasterUnit.RangeType.None)
			{
				return 1f;
			}

			if(attacker == deffender)
			{
				// 間合いタイプが同じなので、補正なし
				return 1f;
			}

			var masterData = DataManager.I.MasterBattleConfig;

			// Both factors come from the battle config master; for example, a good value of 1.5
			// turns a power of 100 into 150 before the cut is applied.
			float good = masterData.RangeTypeGoodDamageCorrectVal;
			float bad = masterData.RangeTypeBadDamageCorrectVal;

			// Near beats Far, Middle beats Near and Far beats Middle, each getting the good
			// factor; the reverse pairs get the bad factor.
			switch (attacker)
			{
				case MasterUnit.RangeType.Near:
					if(deffender == MasterUnit.RangeType.Middle)
					{
						return bad;
					}
					else if (deffender == MasterUnit.RangeType.Far)
					{
						return good;
					}
					break;
				case MasterUnit.RangeType.Middle:
					if (deffender == MasterUnit.RangeType.Near)
					{
						return good;
					}
					else if (deffender == MasterUnit.RangeType.Far)
					{
						return bad;
					}
					break;
				case MasterUnit.RangeType.Far:
					if (deffender == MasterUnit.RangeType.Near)
					{
						return bad;
					}
					else if (deffender == MasterUnit.RangeType.Middle)
					{
						return good;
					}
					break;
				// Any range value other than the three handled here falls through to the neutral 1
				// below.
				default:
					break;
			}

			// 本来有り得ない
			return 1f;
		}
	}
}
