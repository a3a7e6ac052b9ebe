namespace Project.Test
{
	using System;
	using Framework;
	using Project.Common;
	using Project.Data;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// バトルチェックデッキ編集ユニット一覧アイテム
	/// </summary>
	public sealed class BattleCheckDeckEditUnitListItem : MonoBehaviour
	{
		/// <summary>
		/// 名前テキスト
		/// </summary>
		[SerializeField]
		private Text unitNameText;

		/// <summary>
		/// ボタン
		/// </summary>
		[SerializeField]
		private Button button;

		/// <summary>
		/// ユニットデータを反映
		/// </summary>
		/// <param name="data">ユニットマスターデータ</param>
		public void ApplyData(MasterUnit.Data data)
		{
			var text = SingletonMonoBehaviour<DataManager>.I.MasterText;
			// Example: ID 7 shows as "07 : " followed by the unit's name.
			this.unitNameText.text = data.ID.ToString("D2") + " : " + text.Get(data.NameTextID);
		}

		/// <summary>
		/// ボタン押下時
		/// </summary>
		/// <param name="action">アクション</param>
		public void OnClickButton(Action action)
		{
			// Each call adds another listener, so calling this twice runs the action twice per
			// click.
			this.button.onClick.AddListener(() =>
			{
				action?.Invoke();
			});
		}
	}
}
