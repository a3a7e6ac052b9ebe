/*
 * Shows one deck unit's ID and name with a level dropdown and a button. It converts between
 * 1-based unit levels and 0-based dropdown indexes.
 */
namespace Project.Test
{
	using System;
	using Framework;
	using Project.Data;
	using UnityEngine;
	using UnityEngine.UI;
	using GameConfig = Project.Define.GameConfig;

	/// <summary>
	/// バトルチェックデッキユニット一覧アイテム
	/// </summary>
	public sealed class BattleCheckDeckUnitListItem : MonoBehaviour
	{
		/// <summary>
		/// 名前テキスト
		/// </summary>
		[SerializeField]
		private Text unitNameText;

		/// <summary>
		/// レベル選択ドロップダウンリスト
		/// </summary>
		[SerializeField]
		private Dropdown levelDropDown;

		/// <summary>
		/// ボタン
		/// </summary>
		[SerializeField]
		private Button button;

		/// <summary>
		/// ユニットデータを反映
		/// </summary>
		/// <param name="data">ユニット保存データ</param>
		public void ApplyData(UnitData data)
		{
			this.unitNameText.text = data.ID.ToString("D2") + " : " + data.Name;

			// レベル一覧登録
			this.levelDropDown.ClearOptions();
			var options = new System.Collections.Generic.List<string>();
			// Options run from "1" to UnitLevelMax, so option index i stands for level i + 1.
			for (int i = 0; i < GameConfig.UnitLevelMax; i++)
			{
				options.Add((i + 1).ToString());
			}

			this.levelDropDown.AddOptions(options);
			// Level 1 selects index 0. Setting value raises onValueChanged when the value changes,
			// so listeners already added by OnChangeLevel receive this level too.
			this.levelDropDown.value = data.Level - 1;
		}

		/// <summary>
		/// ボタン押下時
		/// </summary>
		/// <param name="action">アクション</param>
		public void OnClickButton(Action action)
		{
			// Each call adds another listener, and earlier ones stay attached.
			this.button.onClick.AddListener(() =>
			{
				action?.Invoke();
			});
		}

		/// <summary>
		/// レベル変更
		/// </summary>
		/// <param name="action">アクション</param>
		public void OnChangeLevel(Action<int> action)
		{
			this.levelDropDown.onValueChanged.AddListener((int val) =>
			{
				// Converts the index back to a level, so index 2 is reported as level 3.
				action?.Invoke(val + 1);
			});
		}
	}
}
