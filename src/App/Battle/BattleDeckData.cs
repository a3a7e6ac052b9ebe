using Project.Data;
using System.Collections.Generic;
using UnityEngine;

namespace Project.App.Battle
{
	/// <summary>
	/// バトルデッキデータ
	/// </summary>
	public sealed class BattleDeckData
	{
		/// <summary>
		/// ユニットリストコンテナ
		/// </summary>
		public List<BattleUnitData> UnitList { get; private set; } = new List<BattleUnitData>();

		/// <summary>
		/// 残りのカード
		/// </summary>
		public int RemainCount => UnitList.Count;

		/// <summary>
		/// 次に引くユニット
		/// </summary>
		public BattleUnitData NextDrawUnit
		{
			// Peeks at the next card without removing it. Returns null when the deck is empty.
			get
			{
				// 残りがなかったら何も返さない
				if (UnitList.Count <= 0) return null;

				return UnitList[0];
			}
		}

		/// <summary>
		/// 追加
		/// </summary>
		/// <param name="unit"></param>
		public void Add(BattleUnitData unit)
		{
			UnitList.Add(unit);
		}

		/// <summary>
		/// シャッフル
		/// </summary>
		public void Shuffle()
		{
			// Fisher–Yates shuffle. Drawing next from [i, Count) lets a card stay where it is,
			// which keeps every order equally likely.
			for (int i = 0; i < UnitList.Count; i++)
			{
				// 現在のカード
				var temp = UnitList[i];
				int next = UnityEngine.Random.Range(i, UnitList.Count);
				UnitList[i] = UnitList[next];
				UnitList[next] = temp;
			}
		}

		/// <summary>
		/// ドロー
		/// </summary>
		public BattleUnitData Draw()
		{
			// 残りがなかったら何も返さない
			if (RemainCount <= 0) return null;

			// Cards come off the front, matching NextDrawUnit.
			var unit = UnitList[0];
			UnitList.RemoveAt(0);

			return unit;
		}
	}
}
