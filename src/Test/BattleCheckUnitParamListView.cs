/*
 * Creates one parameter edit row per unit from a hidden template and lets callers refresh a single
 * row by unit id. Rows edit the unit data held by DataManager and compare it against the master
 * table passed in.
 */
using Framework;
using Project.Common;
using Project.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Project.Test
{
	public sealed class BattleCheckUnitParamListView : MonoBehaviour
    {
		[SerializeField] private ScrollRect scrollView = default;
		[SerializeField] private BattleCheckUnitParamEditListItem listItem = default;

		private List<BattleCheckUnitParamEditListItem> itemList = new List<BattleCheckUnitParamEditListItem>();

		private void Awake()
		{
			this.listItem.gameObject.SetActive(false);
		}

		public void Init(MasterUnit master)
		{
			// リスト要素生成
			foreach (var data in DataManager.I.MasterUnit.GetAll())
			{
				var obj = UnityEngine.Object.Instantiate(this.listItem.gameObject, this.scrollView.content);

				// データ適応
				var item = obj.GetComponent<BattleCheckUnitParamEditListItem>();
				item.ApplyData(data, master.Get(data.ID));
				this.itemList.Add(item);

				obj.SetActive(true);
			}
		}

		/// <summary>
		/// ユニット情報表示を更新する.
		/// </summary>
		/// <param name="id"></param>
		public void UpdateUnit(int id, MasterUnit master)
		{
			var data = this.itemList.Find(x => x.UnitID == id);
			// An id with no matching row is ignored.
			if(data == null) return;
			// The editable data is read again from DataManager, so the row shows its current
			// values.
			data.UpdateVisual(DataManager.I.MasterUnit.Get(id), master.Get(id));
		}
		
	}
}
