/*
 * Builds a scrollable list with one button per master unit by cloning a hidden template item. It
 * reports the clicked unit's ID through the callback set with OnAddUnit.
 */
namespace Project.Test
{
	using System;
	using Framework;
	using Project.Common;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// ユニット選択リスト
	/// </summary>
	public sealed class BattleCheckDeckEditListView : MonoBehaviour
	{
		/// <summary>
		/// スクロールビュー
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.ScrollRect scrollView;

		/// <summary>
		/// 一覧アイテムプレハブ
		/// </summary>
		[SerializeField]
		private BattleCheckDeckEditUnitListItem listItem;

		/// <summary>
		/// ユニット追加時の通知
		/// </summary>
		private Action<int> onAddUnit;

		/// <summary>
		/// 起動処理
		/// </summary>
		private void Awake()
		{
			// The template stays hidden; only the clones activated in Init are shown.
			this.listItem.gameObject.SetActive(false);
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			var dataManager = SingletonMonoBehaviour<DataManager>.I;
			foreach (var unit in dataManager.MasterUnit.GetAll())
			{
				var go = Instantiate(this.listItem.gameObject, this.scrollView.content);
				var item = go.GetComponent<BattleCheckDeckEditUnitListItem>();

				item.ApplyData(unit);
				item.OnClickButton(
					() =>
					{
						// Each closure captures its own unit, and onAddUnit is read at click time,
						// so the callback can be set before or after Init.
						this.onAddUnit?.Invoke(unit.ID);
					});

				go.SetActive(true);
			}
		}

		/// <summary>
		/// ユニット追加通知登録
		/// </summary>
		/// <param name="action">ユニット追加時のアクション</param>
		public void OnAddUnit(Action<int> action)
		{
			this.onAddUnit = action;
		}
	}
}
