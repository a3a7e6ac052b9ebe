using Project.Data;
using Project.Define;
using UnityEngine;

namespace Project.App.Battle
{
	/// <summary>
	/// バトルユニットデータ
	/// </summary>
	public sealed class BattleUnitData : UnitData
	{
		/// <summary>
		/// オーバーライド時の強化値
		/// </summary>
		private const int OverrideAddLevel = 3;

		/// <summary>
		/// ユニットの初期レベル
		/// </summary>
		public int InitLevel { get; private set; }

		/// <summary>
		/// オーバーライドされたか
		/// </summary>
		public bool IsOverride { get; private set; }

		/// <summary>
		/// 一時的なコスト増減
		/// </summary>
		private int additionalCost = 0;

		/// <summary>
		/// コスト
		/// </summary>
		public override int Cost => Mathf.Clamp(base.Cost + additionalCost, 0, 10);

		/// <summary>
		/// デフォルトコスト
		/// </summary>
		public int DefaultCost => base.Cost;

		/// <summary>
		/// InitLevel keeps the starting level so later level changes can be compared to it.
		/// </summary>
		public BattleUnitData(int id, int uniqueId, int level, bool isOverride) : base(id, uniqueId, level)
		{
			IsOverride = isOverride;

			InitLevel = level;
		}

		/// <summary>
		/// 強化する
		/// </summary>
		public void Override()
		{
			// Each call adds 3 levels, capped at GameConfig.UnitLevelMax. Calling it again adds 3
			// more.
			IsOverride = true;

			// オーバーライドで上がるのは最大値に関わらず３なので、デバッグ変数の最大値は使用しない
			SetLevel(Mathf.Clamp(Level + OverrideAddLevel, 1, GameConfig.UnitLevelMax));
		}

		/// <summary>
		/// 一時的なコスト増減
		/// </summary>
		/// <param name="cost"></param>
		public void SetAdditionalCost(int cost)
		{
			// This replaces the earlier offset instead of adding to it. Cost stays clamped to
			// 0..10.
			additionalCost = cost;
		}

		/// <summary>
		/// コピー
		/// </summary>
		/// <param name="unit"></param>
		public void Copy(BattleUnitData unit)
		{
			// additionalCost is not copied, so this unit keeps its own temporary cost offset.
			ID = unit.ID;
			UniqueID = unit.UniqueID;
			Level = unit.Level;
			IsOverride = unit.IsOverride;

			InitLevel = unit.InitLevel;

			// 各種パラメータを更新
			SetLevel(Level);
		}
	}
}
