/*
 * One row of a per-level life editor: it names the unit and binds a fixed set of input fields to
 * consecutive levels starting at baseLevel. ApplyData wires the edit listeners and ApplyLife
 * refills the fields whenever the visible level window moves, marking each value red where it
 * differs from the reference data.
 */
using Framework;
using Project.Common;
using Project.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Project.Test
{
	/// <summary>
	/// キャラクタステータス編集アイテム.
	/// </summary>
	public sealed class BattleCheckUnitLifeEditListItem : MonoBehaviour
	{
		[SerializeField] private Text unitNameText = default;
		[SerializeField] private List<InputField> paramInputList = default;

		private int baseLevel = 0;

		public int ID { get; private set; }

		/// <summary>
		/// データ設定.
		/// </summary>
		/// <param name="data"></param>
		public void ApplyData(MasterUnitLife.Data data, MasterUnit.Data master, MasterUnitLife.Data masterLife, int baseLevel)
		{
			this.ID = master.ID;

			//// 名称設定
			this.unitNameText.text = master.ID.ToString("D2") + " : " + DataManager.I.MasterText.Get(master.NameTextID);

			for (var i = 0; i < this.paramInputList.Count; i++)
			{
				var input = this.paramInputList[i];
				input.onEndEdit.AddListener(val =>
				{
					// Empty text leaves the value unchanged, and text that is not an integer makes
					// Convert.ToInt32 throw before anything is written.
					if (string.IsNullOrEmpty(val)) return;
					// The level is computed when editing ends, from the current baseLevel plus the
					// field's position, so after paging the same field writes a different level;
					// with baseLevel 3, the third field writes level 5.
					var index = this.baseLevel + this.paramInputList.FindIndex(x => x == input);
					data.SetLife(index, Convert.ToInt32(val));
					this.CheckChangeVal(data.GetLife(index), masterLife.GetLife(index), input);
				});
			}

			ApplyLife(data, masterLife, baseLevel);
		}

		public void ApplyLife(MasterUnitLife.Data data, MasterUnitLife.Data masterLife, int baseLevel)
		{
			this.baseLevel = baseLevel;

			for (var i = 0; i < this.paramInputList.Count; i++)
			{
				var input = this.paramInputList[i];
				var keyLevel = this.baseLevel + i;
				input.text = data.GetLife(keyLevel).ToString();

				this.CheckChangeVal(data.GetLife(keyLevel), masterLife.GetLife(keyLevel), input);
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
