using System.Collections.Generic;
using Project.Define;

namespace Project.Data
{
	/// <summary>
	/// ユニットデッキのキャッシュデータ
	/// </summary>
	public sealed class BattleDeckCacheData
	{
		/// <summary>
		/// DeleteUnit and CanDelete never let the deck drop below this many units.
		/// </summary>
		private const int UnitCountMin = 1;	// 最小数

		/// <summary>
		/// 獲得数の取得
		/// </summary>
		public int ObtainCount { get; private set; }

		/// <summary>
		/// フルかどうか
		/// </summary>
		public bool IsFull { get { return UnitList.Count >= GameConfig.DeckNumMax; } }

		/// <summary>
		/// オーバーかどうか
		/// </summary>
		public bool IsOver { get { return UnitList.Count > GameConfig.DeckNumMax; } }

		/// <summary>
		/// 強化可能かどうか
		/// </summary>
		public bool CanUpgrade
		{
			// True while at least one unit is below the level cap. An empty deck returns false.
			get
			{
				foreach (UnitData unit in UnitList)
				{
					if (unit.Level < GameConfig.UnitLevelMax) return true;
				}

				return false;
			}
		}

		/// <summary>
		/// 削除可能かどうか
		/// </summary>
		public bool CanDelete { get { return UnitList.Count > UnitCountMin; } }

		/// <summary>
		/// ユニットリストの取得
		/// </summary>
		public List<UnitData> UnitList { get; private set; } = new List<UnitData>();

		/// <summary>
		/// セーブデータの適用
		/// </summary>
		/// <param name="saveData">セーブデータ</param>
		public void ApplySaveData( BattleDeckSaveData saveData )
		{
			// 獲得数の取得
			ObtainCount = saveData.obtainCount;

			// ユニットリストのクリア
			UnitList.Clear();

			// ユニットのリスト化
			for (int i = 0; i < saveData.unit.Length; ++i)
			{
				// The save array is terminated by the first entry with an ID of 0 or less. Nothing
				// after it is read.
				UnitSaveData data = saveData.unit[i];
				if ( data.id <= 0 )
				{
					break;
				}
				// Unique IDs are restored from the save, so they keep matching ObtainCount.
				UnitData unitData = new UnitData( data.id, data.uniqueId, data.level );
				UnitList.Add( unitData );
			}
		}

		/// <summary>
		/// ユニットの追加
		/// </summary>
		/// <param name="unitId">ユニットID</param>
		/// <param name="level">ユニットのレベル</param>
		public void AddUnit( int unitId, int level )
		{
			// The counter rises before use, so unique IDs start at 1 and are never reused within a
			// run, even after deletions.
			ObtainCount++;
			UnitData instance = new UnitData( unitId, ObtainCount, level );
			UnitList.Add( instance );
		}

		/// <summary>
		/// ユニットの削除
		/// </summary>
		public bool DeleteUnit( UnitData unit )
		{
			// Returns false without removing anything when at or below the minimum. Outside that
			// case it returns true even if the unit was not in the list.
			if (UnitList.Count <= UnitCountMin) return false;
			UnitList.Remove( unit );
			return true;
		}

		/// <summary>
		/// リセット処理
		/// </summary>
		public void Reset()
		{
			// Sets the next AddUnit unique ID back to 1.
			ObtainCount = 0;
			UnitList.Clear();
		}
	}
}
