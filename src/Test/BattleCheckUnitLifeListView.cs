/*
 * Builds one life edit row per unit and pages all rows together through a window of levels, with
 * one column per level label. Init creates the rows, hooks the previous and next buttons, then
 * draws the first window. Every page step changes baseLevel and pushes it, together with the
 * current edited data and the reference data, into each row.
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
	public sealed class BattleCheckUnitLifeListView : MonoBehaviour
    {
		[SerializeField] private ScrollRect scrollView = default;
		[SerializeField] private BattleCheckUnitLifeEditListItem listItem = default;
		[SerializeField] private Text[] levelTextList = default;
		[SerializeField] private Button nextLevelButton = default;
		[SerializeField] private Button prevLevelButton = default;

		public int baseLevel = 1;

		private List<BattleCheckUnitLifeEditListItem> itemList = new List<BattleCheckUnitLifeEditListItem>();
		private MasterUnitLife masterLife = default;

		private void Awake()
		{
			this.listItem.gameObject.SetActive(false);
		}

		public void Init(MasterUnit master, MasterUnitLife masterLife)
		{
			this.masterLife = masterLife;

			// リスト要素生成
			foreach (var unitMaster in DataManager.I.MasterUnit.GetAll())
			{
				var obj = UnityEngine.Object.Instantiate(this.listItem.gameObject, this.scrollView.content);

				// データ適応
				var item = obj.GetComponent<BattleCheckUnitLifeEditListItem>();
				var data = DataManager.I.MasterUnitLife.Get(unitMaster.ID);
				item.ApplyData(data, master.Get(unitMaster.ID), masterLife.Get(unitMaster.ID), this.baseLevel);
				obj.SetActive(true);

				this.itemList.Add(item);
			}

			this.prevLevelButton.onClick.AddListener(() =>
			{
				// baseLevel never goes below 1.
				if(baseLevel <= 1)
					return;
				
				this.baseLevel--;
				UpdateLevel();
			});
			
			this.nextLevelButton.onClick.AddListener(() =>
			{
				// Paging stops once the last column would pass the level cap: with a cap of 10 and
				// 5 labels, baseLevel can reach 6, showing Lv.6 to Lv.10.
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
				this.levelTextList[i].text = "Lv." + (this.baseLevel + i).ToString();
			}

			foreach (var data in this.itemList)
			{
				// Edited values come from DataManager, while the comparison values come from the
				// life table given to Init.
				var d = DataManager.I.MasterUnitLife.Get(data.ID);
				data.ApplyLife(d, masterLife.Get(data.ID), this.baseLevel);
			}
		}
	}
}
