/*
 * One row of the unit parameter editor: UpdateVisual fills each input from the editable unit data,
 * and ApplyData also attaches end-of-edit listeners that write typed values back into that same
 * data object. Most float parameters are edited as whole thousandths and critical rate as whole
 * hundredths, so both directions scale by 1000 or 100. After every write and every refresh, each
 * field turns red if its value differs from the reference master entry and black otherwise.
 */
using Framework;
using Project.Common;
using Project.Data;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Project.Test
{
	/// <summary>
	/// キャラクタステータス編集アイテム.
	/// </summary>
	public sealed class BattleCheckUnitParamEditListItem : MonoBehaviour
	{
		[SerializeField] private Text unitNameText = default;
		[SerializeField] private InputField costInput = default;
		[SerializeField] private InputField seekRangeInput = default;
		[SerializeField] private InputField attackRangeInput = default;
		[SerializeField] private InputField attackBeforeIntervalInput = default;
		[SerializeField] private InputField attackDurationInput = default;
		[SerializeField] private InputField attackAfterIntervalInput = default;
		[SerializeField] private InputField moveSpeedInput = default;
		[SerializeField] private InputField criticalRateInput = default;
		[SerializeField] private InputField unitNumInput = default;
		[SerializeField] private InputField appearIntervalInput = default;
		[SerializeField] private InputField shootHeightMinInput = default;
		[SerializeField] private InputField shootHeightMaxInput = default;
		[SerializeField] private InputField bulletSpeedInput = default;

		/// <summary>
		/// Identifies the unit this row edits; the list view uses it to find the row again.
		/// </summary>
		public int UnitID { get; private set; }

		/// <summary>
		/// データ設定.
		/// </summary>
		/// <param name="data"></param>
		public void ApplyData(MasterUnit.Data data, MasterUnit.Data master)
		{
			this.UnitID = data.ID;

			//// 見た目更新
			this.UpdateVisual(data, master);

			// コスト
			this.costInput.onEndEdit.AddListener(val =>
			{
				// Empty text leaves the value unchanged, and text that is not an integer makes
				// Convert.ToInt32 throw, so no write happens.
				if (string.IsNullOrEmpty(val)) return;
				// Cost is a whole number, so the typed integer is stored without scaling; unit
				// count below works the same way.
				data.Cost = Convert.ToInt32(val);
				// The comparison uses the stored value, not the typed text, so the colour reflects
				// what was written into the data.
				this.CheckChangeVal(data.Cost, master.Cost, this.costInput);
			});

			// 検索範囲
			this.seekRangeInput.onEndEdit.AddListener(val =>
			{
				if (string.IsNullOrEmpty(val)) return;
				// Typed thousandths become the stored value: entering 1500 stores 1.5.
				data.SeekRange = Convert.ToInt32(val) * 0.001f;
				CheckChangeVal(data.SeekRange, master.SeekRange, this.seekRangeInput);
			});

			// 攻撃範囲
			this.attackRangeInput.onEndEdit.AddListener(val =>
			{
				if (string.IsNullOrEmpty(val)) return;
				data.AttackRange = Convert.ToInt32(val) * 0.001f;
				CheckChangeVal(data.AttackRange, master.AttackRange, this.attackRangeInput);
			});
			
			// 攻撃前判定までの時間.
			this.attackBeforeIntervalInput.onEndEdit.AddListener(val =>
			{
				if (string.IsNullOrEmpty(val)) return;
				// Timing values follow the same thousandths rule, so typing 250 stores 0.25.
				data.AttackBeforeInterval = Convert.ToInt32(val) * 0.001f;
				CheckChangeVal(data.AttackBeforeInterval, master.AttackBeforeInterval, this.attackBeforeIntervalInput);
			});
			
			// 攻撃判定継続時間
			this.attackDurationInput.onEndEdit.AddListener(val =>
			{
				if (string.IsNullOrEmpty(val)) return;
				data.AttackDuration = Convert.ToInt32(val) * 0.001f;
				CheckChangeVal(data.AttackDuration, master.AttackDuration, this.attackDurationInput);
			});
			
			// 攻撃後硬直時間
			this.attackAfterIntervalInput.onEndEdit.AddListener(val =>
			{
				if (string.IsNullOrEmpty(val)) return;
				data.AttackAfterInterval = Convert.ToInt32(val) * 0.001f;
				CheckChangeVal(data.AttackAfterInterval, master.AttackAfterInterval, this.attackAfterIntervalInput);
			});

			// 移動速度
			this.moveSpeedInput.onEndEdit.AddListener(val =>
			{
				if (string.IsNullOrEmpty(val)) return;
				data.MoveSpeed = Convert.ToInt32(val) * 0.001f;
				CheckChangeVal(data.MoveSpeed, master.MoveSpeed, this.moveSpeedInput);
			});

			// クリティカル確率
			this.criticalRateInput.onEndEdit.AddListener(val =>
			{
				if (string.IsNullOrEmpty(val)) return;
				// Critical rate uses hundredths instead: entering 25 stores 0.25.
				data.CriticalRate = Convert.ToInt32(val) * 0.01f;
				CheckChangeVal(data.CriticalRate, master.CriticalRate, this.criticalRateInput);
			});

			// ユニット数
			this.unitNumInput.onEndEdit.AddListener(val =>
			{
				if (string.IsNullOrEmpty(val)) return;
				data.UnitNum = Convert.ToInt32(val);
				CheckChangeVal(data.UnitNum, master.UnitNum, this.unitNumInput);
			});
			
			// 登場間隔
			this.appearIntervalInput.onEndEdit.AddListener(val =>
			{
				if (string.IsNullOrEmpty(val)) return;
				data.AppearInterval = Convert.ToInt32(val) * 0.001f;
				CheckChangeVal(data.AppearInterval, master.AppearInterval, this.appearIntervalInput);
			});
			
			// 射出最低高さ
			this.shootHeightMinInput.onEndEdit.AddListener(val =>
			{
				if (string.IsNullOrEmpty(val)) return;
				data.ShootHeightMin = Convert.ToInt32(val) * 0.001f;
				CheckChangeVal(data.ShootHeightMin, master.ShootHeightMin, this.shootHeightMinInput);
			});
			
			// 射出最高高さ
			this.shootHeightMaxInput.onEndEdit.AddListener(val =>
			{
				if (string.IsNullOrEmpty(val)) return;
				data.ShootHeightMax = Convert.ToInt32(val) * 0.001f;
				CheckChangeVal(data.ShootHeightMax, master.ShootHeightMax, this.shootHeightMaxInput);
			});
			
			// 弾の移動速度
			this.bulletSpeedInput.onEndEdit.AddListener(val =>
			{
				if (string.IsNullOrEmpty(val)) return;
				data.BulletSpeed = Convert.ToInt32(val) * 0.001f;
				CheckChangeVal(data.BulletSpeed, master.BulletSpeed, this.bulletSpeedInput);
			});
		}

		public void UpdateVisual(MasterUnit.Data data, MasterUnit.Data master)
		{
			// The id is padded to two digits, so 7 becomes 07, before the name text looked up by
			// NameTextID.
			this.unitNameText.text = data.ID.ToString("D2") + " : " + DataManager.I.MasterText.Get(data.NameTextID);
			this.costInput.text = data.Cost.ToString();
			// Display reverses the input scaling and floors the result: 1.5 shows as 1500, and
			// 0.0015 shows as 1 because the fraction is dropped.
			this.seekRangeInput.text = ((int) Mathf.Floor(data.SeekRange * 1000)).ToString();
			this.attackRangeInput.text = ((int) Mathf.Floor(data.AttackRange * 1000)).ToString();
			this.attackBeforeIntervalInput.text = ((int) Mathf.Floor(data.AttackBeforeInterval * 1000)).ToString();
			this.attackDurationInput.text = ((int) Mathf.Floor(data.AttackDuration * 1000)).ToString();
			this.attackAfterIntervalInput.text = ((int) Mathf.Floor(data.AttackAfterInterval * 1000)).ToString();
			this.moveSpeedInput.text = ((int) Mathf.Floor(data.MoveSpeed * 1000)).ToString();
			// Critical rate is shown in hundredths, so 0.25 appears as 25.
			this.criticalRateInput.text = ((int) Mathf.Floor(data.CriticalRate * 100)).ToString();
			this.unitNumInput.text = data.UnitNum.ToString();
			this.appearIntervalInput.text = ((int) Mathf.Floor(data.AppearInterval * 1000)).ToString();
			this.shootHeightMinInput.text = ((int) Mathf.Floor(data.ShootHeightMin * 1000)).ToString();
			this.shootHeightMaxInput.text = ((int) Mathf.Floor(data.ShootHeightMax * 1000)).ToString();
			this.bulletSpeedInput.text = ((int) Mathf.Floor(data.BulletSpeed * 1000)).ToString();

			// Colours are set after the text so a refreshed row shows which values differ from the
			// reference master entry.
			this.CheckChangeVal(data.Cost, master.Cost, this.costInput);
			this.CheckChangeVal(data.SeekRange, master.SeekRange, this.seekRangeInput);
			this.CheckChangeVal(data.AttackRange, master.AttackRange, this.attackRangeInput);
			this.CheckChangeVal(data.AttackBeforeInterval, master.AttackBeforeInterval, this.attackBeforeIntervalInput);
			this.CheckChangeVal(data.AttackDuration, master.AttackDuration, this.attackDurationInput);
			this.CheckChangeVal(data.AttackAfterInterval, master.AttackAfterInterval, this.attackAfterIntervalInput);
			this.CheckChangeVal(data.MoveSpeed, master.MoveSpeed, this.moveSpeedInput);
			this.CheckChangeVal(data.CriticalRate, master.CriticalRate, this.criticalRateInput);
			this.CheckChangeVal(data.UnitNum, master.UnitNum, this.unitNumInput);
			this.CheckChangeVal(data.AppearInterval, master.AppearInterval, this.appearIntervalInput);
			this.CheckChangeVal(data.ShootHeightMin, master.ShootHeightMin, this.shootHeightMinInput);
			this.CheckChangeVal(data.ShootHeightMax, master.ShootHeightMax, this.shootHeightMaxInput);
			this.CheckChangeVal(data.BulletSpeed, master.BulletSpeed, this.bulletSpeedInput);
		}

		/// <summary>
		/// 値が変更されていたらテキストカラーを変更する.
		/// </summary>
		/// <param name="val1"></param>
		/// <param name="val2"></param>
		/// <param name="input"></param>
		private void CheckChangeVal(float val1, float val2, InputField input)
		{
			// The float comparison is exact, so any difference, however small, turns the text red;
			// integer values such as cost are converted to float before comparing.
			input.textComponent.color = val1 != val2 ? Color.red : Color.black;
		}
	}
}
