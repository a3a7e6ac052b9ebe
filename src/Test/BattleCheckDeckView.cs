/*
 * Shows a deck's units as a scrollable list built by cloning a hidden template item, and passes
 * per-unit level changes, unit deletions and the initial-deck button on to handlers the owner
 * registers. ApplyDeck rebuilds the whole list on every call. The level and delete handlers live
 * in fields that each item's callbacks read only when they fire, so they may be registered before
 * or after a deck is applied.
 */
using System;
using System.Collections.Generic;
using Framework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Project.Data;

namespace Project.Test
{
	/// <summary>
	/// バトルチェック用のデッキビュー.
	/// </summary>
	public sealed class BattleCheckDeckView : MonoBehaviour
	{
		[SerializeField] private ScrollRect scrollView = default;
		[SerializeField] private BattleCheckDeckUnitListItem listItem = default;
		[SerializeField] private Dropdown characterDropdown = default;
		[SerializeField] private Button applyInitDeckButton = default;

		private Action<UnitData, int> onChangeLevel = default;
		private Action<UnitData> onDeleteUnit = default;

		private List<BattleCheckDeckUnitListItem> itemList = new List<BattleCheckDeckUnitListItem>();

		private void Awake()
		{
			// The template exists only as a source for clones, and hiding it keeps it out of the
			// visible list.
			this.listItem.gameObject.SetActive(false);
		}

		/// <summary>
		/// デッキを適応する.
		/// </summary>
		/// <param name="deck"></param>
		public void ApplyDeck(BattleDeckCacheData deck)
		{
			// Every earlier item is destroyed before rebuilding, so the list holds only the new
			// deck's units.
			foreach (var item in this.itemList)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}

			this.itemList.Clear();

			foreach (var unit in deck.UnitList)
			{
				this.itemList.Add(this.InstantiateItem(unit));
			}
		}

		private BattleCheckDeckUnitListItem InstantiateItem(UnitData data)
		{
			var obj = UnityEngine.Object.Instantiate(this.listItem.gameObject, this.scrollView.content);

			// データ適応
			var item = obj.GetComponent<BattleCheckDeckUnitListItem>();
			item.ApplyData(data);
			// レベル変更イベント
			item.OnChangeLevel(level =>
			{
				this.onChangeLevel?.Invoke(data, level);
			});
			// ユニット削除時
			item.OnClickButton(() =>
			{
				this.onDeleteUnit?.Invoke(data);
			});

			obj.SetActive(true);

			return item;
		}

		/// <summary>
		/// 初期デッキ適応ボタンを押した際.
		/// </summary>
		/// <param name="action">1が最初のキャラクター.</param>
		public void OnClickApplyInitDeckButton(Action<int> action)
		{
			this.applyInitDeckButton.onClick.AddListener(() =>
			{
				// The dropdown index starts at zero, so the first entry (value 0) is reported as
				// 1.
				action?.Invoke(this.characterDropdown.value + 1);
			});
		}

		/// <summary>
		/// レベル変更.
		/// </summary>
		/// <param name="action">1.レベル一覧のデータ.2.選択されたレベル.</param>
		public void OnChangeLevel(Action<UnitData, int> action)
		{
			this.onChangeLevel = action;
		}

		/// <summary>
		/// ユニット削除.
		/// </summary>
		/// <param name="action">削除したユニットのデータ.</param>
		public void OnDeleteUnit(Action<UnitData> action)
		{
			this.onDeleteUnit = action;
		}

	}
}
