/*
 * One row of a per-level power editor: it shows the unit name and maps its input fields to
 * consecutive levels from baseLevel upward. ApplyData installs the edit listeners and then fills
 * the fields via ApplyPower. ApplyPower refills them whenever the list view pages, colouring
 * values red where they differ from the reference power data.
 */
using Framework;
using Project.Common;
using Project.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Project.Test
{
	/// <summary>
	/// キャラクタステータス編集アイテム.
	/// </summary>
	public sealed class BattleCheckUnitPowerEditListItem : MonoBehaviour
	{
		[SerializeField] private Text unitNameText = default;
		[SerializeField] private List<InputField> paramInputList = default;

		private int baseLevel = 0;

		public int ID { get; private set; }

		/// <summary>
		/// データ設定.
		/// </summary>
		/// <param name="data"></param>
		public void ApplyData(MasterUnitPower.Data data, MasterUnit.Data master, MasterUnitPower.Data masterPower, int baseLevel)
		{
			this.ID = master.ID;

			//// 名称設定
			this.unitNameText.text = master.ID.ToString("D2") + " : " + DataManager.I.MasterText.Get(master.NameTextID);

			for (var i = 0; i < this.paramInputList.Count; i++)
			{
				var input = this.paramInputList[i];
				input.onEndEdit.AddListener(val =>
				{
					if (string.IsNullOrEmpty(val)) return;
					// The written level is baseLevel, as it stands when editing ends, plus the
					// field's index, so with baseLevel 4 the first field writes level 4.
					var index = this.baseLevel + this.paramInputList.FindIndex(x => x == input);
					data.SetPower(index, System.Convert.ToInt32(val));
					this.CheckChangeVal(data.GetPower(index), masterPower.GetPower(index), input);
				});
			}

			ApplyPower(data, masterPower, baseLevel);
		}

		public void ApplyPower(MasterUnitPower.Data data, MasterUnitPower.Data masterPower, int baseLevel)
		{
			// Stored so that the edit listeners, which read this field, target the newly shown
			// levels.
			this.baseLevel = baseLevel;

			for (var i = 0; i < this.paramInputList.Count; i++)
			{
				var input = this.paramInputList[i];
				var keyLevel = this.baseLevel + i;
				input.text = data.GetPower(keyLevel).ToString();

				this.CheckChangeVal(data.GetPower(keyLevel), masterPower.GetPower(keyLevel), input);
			}
		}

		/// <summary>
		/// 値が変更されていたらテキストカラーを変更する.
		/// </summary>
		/// <param name="val1"></param>
		/// <param name="val2"></param>
		/// <param name="input"></param>
		private void CheckChangeVal(float val1, float val2, InputField input)
		{
			input.textComponent.color = val1 != val2 ? Color.red : Color.black;
		}
	}
}
