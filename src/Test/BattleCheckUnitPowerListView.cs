/*
 * Lists a power edit row for every unit and moves all rows through a shared window of levels, with
 * one label per visible column. Init builds the rows at the starting baseLevel, hooks the previous
 * and next buttons, then draws the first window. Each step changes baseLevel by one and reapplies
 * current and reference power to every row.
 */
using Framework;
using Project.Common;
using Project.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Project.Define;

namespace Project.Test
{
	public sealed class BattleCheckUnitPowerListView : MonoBehaviour
    {
		[SerializeField] private ScrollRect scrollView = default;
		[SerializeField] private BattleCheckUnitPowerEditListItem listItem = default;
		[SerializeField] private Text[] levelTextList = default;
		[SerializeField] private Button nextLevelButton = default;
		[SerializeField] private Button prevLevelButton = default;

		public int baseLevel = 1;

		private List<BattleCheckUnitPowerEditListItem> itemList = new List<BattleCheckUnitPowerEditListItem>();
		private MasterUnitPower masterPower = default;

		private void Awake()
		{
			this.listItem.gameObject.SetActive(false);
		}

		public void Init(MasterUnit master, MasterUnitPower masterPower)
		{
			this.masterPower = masterPower;
			
			// リスト要素生成
			foreach (var unitMaster in DataManager.I.MasterUnit.GetAll())
			{
				var obj = UnityEngine.Object.Instantiate(this.listItem.gameObject, this.scrollView.content);

				// データ適応
				var item = obj.GetComponent<BattleCheckUnitPowerEditListItem>();
				var data = DataManager.I.MasterUnitPower.Get(unitMaster.ID);
				item.ApplyData(data, master.Get(unitMaster.ID), masterPower.Get(unitMaster.ID), this.baseLevel);
				obj.SetActive(true);

				this.itemList.Add(item);
			}

			this.prevLevelButton.onClick.AddListener(() =>
			{
				if(baseLevel <= 1)
					return;
				
				this.baseLevel--;
				UpdateLevel();
			});
			
			this.nextLevelButton.onClick.AddListener(() =>
			{
				// The window's last level may not pass the level cap: if the cap is 10 and there
				// are 5 labels, stepping stops at baseLevel 6, which shows Lv.6 to Lv.10.
				if(GameConfig.UnitLevelMax - this.levelTextList.Length < this.baseLevel)
					return;
				
				this.baseLevel++;
				UpdateLevel();
			});
			
			this.UpdateLevel();
		}

		private void UpdateLevel()
		{
			for (var i = 0; i < this.levelTextList.Length; i++)
			{
				// Labels number the columns from baseLevel, so baseLevel 3 gives Lv.3, Lv.4 and so
				// on.
				this.levelTextList[i].text = "Lv." + (this.baseLevel + i).ToString();
			}

			foreach (var data in this.itemList)
			{
				var d = DataManager.I.MasterUnitPower.Get(data.ID);
				data.ApplyPower(d, masterPower.Get(data.ID), this.baseLevel);
			}
		}
	}
}
