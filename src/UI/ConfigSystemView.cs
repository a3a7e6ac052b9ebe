/*
 * Drives the system settings page: seven list rows bound to one looping button group, plus a
 * message view that replays a fixed sample text as a live preview. OnInit numbers the buttons from
 * 1 to match the Menu values and starts the preview in auto mode; Setup wires selection sounds and
 * forwards each row's value changes through the callback set by OnChangedValue. On every open the
 * language button is added only in the title scene and removed elsewhere, then selection returns
 * to the first row. ApplyParam loads titles, help texts and current values from a
 * SystemConfigCacheData.
 */
namespace Project.UI
{
	using System;
	using UnityEngine;
	using Project.Data;
	using Framework;
	using Project.Common;
	using Project.Db;

	/// <summary>
	/// System設定画面
	/// </summary>
	public sealed class ConfigSystemView : BaseAnimationView<SystemConfigCacheData>, IConfigPageView
	{
		/// <summary>
		/// メニュー
		/// </summary>
		public enum Menu
		{
			/// <summary>
			/// None takes 0 so each option equals its button id and its itemList index plus one.
			/// </summary>
			None,
			MessageSpeed,
			AutoMessageSpeed,
			WindowOpacity,
			AlwaysSkip,
			ReadTextColor,
			LanguageType,
			WindowMode
		}

		/// <summary>
		/// サンプルメッセージ
		/// </summary>
		private const string SampleMessage = "Sample text.\nSample text.\nSample text.";

		/// <summary>
		/// Preview input for messageView: the sample string fills all four text slots and the flag
		/// is false; ResetMessage reapplies it whenever the preview must restart.
		/// </summary>
		private (MessageData param, bool isTextColor) messageData = (new MessageData(0, 0, 0, SampleMessage, SampleMessage, SampleMessage, SampleMessage), false);

		/// <summary>
		/// ボタングループ
		/// </summary>
		[SerializeField] private LoopSelectableButtonGroup buttonGroup;

		/// <summary>
		/// 項目リスト
		/// </summary>
		[SerializeField] private ConfigListItem[] itemList;

		/// <summary>
		/// 言語ボタン
		/// </summary>
		[SerializeField] private SelectableButton laungaugeButton;

		/// <summary>
		/// Windowsモードボタン
		/// </summary>
		[SerializeField] private SelectableButton windowModeButton;

		/// <summary>
		/// メッセージビュー
		/// </summary>
		[SerializeField] private AdventureMessageView messageView;

		private Action<Menu, ConfigListItem> onChangedValue;
		
		protected override void OnInit()
		{
			buttonGroup.Init();
			messageView.Init();

			for (int i = 0; i < buttonGroup.ButtonList.Count; i++)
			{
				// Ids are set here only, so later adding or removing the language or window-mode
				// button leaves every other id unchanged and id minus one keeps pointing at the
				// same itemList slot.
				buttonGroup.ButtonList[i].id = 1 + i;
			}

			buttonGroup.Selectable = true;
			buttonGroup.ChangeSelectState(1);

			// The view is opened, shown and put in auto mode at once so the preview runs without
			// input.
			messageView.Open();
			messageView.Show();
			messageView.SetActiveAutoMode(true);
		}

		public override void Setup()
		{
			buttonGroup.Setup();

			buttonGroup.OnSelectedButton((id) =>
			{
				SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
				UpdateListItemSelectState();
			});


			for (int i = 0; i < itemList.Length; i++)
			{
				itemList[i].Setup();

				// Per-iteration copy so each callback reports its own row rather than the final
				// value of i.
				var menu = (Menu)(i + 1);
				itemList[i].OnChangedValue(() =>
				{
					onChangedValue?.Invoke(menu, itemList[((int)menu) - 1]);
				});
			}
		}

		protected override void OnOpen()
		{
			// Adjusting the button set before the selection reset below means ChangeSelectState
			// and UpdateListItemSelectState work on the buttons actually shown.
			if (SceneManager.I.GetActiveSceneName() == BaseScene.SceneName[BaseScene.SceneID.Title])
			{
				AddLaunguage();
			}
			else
			{
				RemoveLanguage();
			}

			base.OnOpen();
			buttonGroup.ChangeSelectState(1);
			UpdateListItemSelectState();
			ResetMessage();
		}

		public override void ApplyParam(SystemConfigCacheData param)
		{
			var masterData = DataManager.I.MasterConfigSytem.Get(MasterConfigSystemConst.ROW.MessageSpeed);

			itemList[0].SetTextID(masterData.TitleTextID, masterData.MessageTextIDList);
			itemList[0].SetSliderValue(param.TextSpeed);

			masterData = DataManager.I.MasterConfigSytem.Get(MasterConfigSystemConst.ROW.AutoMessageSpeed);

			itemList[1].SetTextID(masterData.TitleTextID, masterData.MessageTextIDList);
			itemList[1].SetSliderValue(param.AutoMessageSpeed);

			masterData = DataManager.I.MasterConfigSytem.Get(MasterConfigSystemConst.ROW.WindowOpacity);

			itemList[2].SetTextID(masterData.TitleTextID, masterData.MessageTextIDList);
			itemList[2].SetSliderValue(param.WindowOpacity);

			masterData = DataManager.I.MasterConfigSytem.Get(MasterConfigSystemConst.ROW.AlwaysSkip);

			itemList[3].SetTextID(masterData.TitleTextID, masterData.MessageTextIDList);
			itemList[3].SetToggle(param.AlreadyReadSkip);

			masterData = DataManager.I.MasterConfigSytem.Get(MasterConfigSystemConst.ROW.IsChangeReadTextColor);

			itemList[4].SetTextID(masterData.TitleTextID, masterData.MessageTextIDList);
			itemList[4].SetToggle(param.NotChangeReadTextColor);

			masterData = DataManager.I.MasterConfigSytem.Get(MasterConfigSystemConst.ROW.LanguageType);

			itemList[5].SetTextID(masterData.TitleTextID, masterData.MessageTextIDList);
			// The language row takes the enum's integer value rather than a slider value or
			// toggle.
			itemList[5].SetValue((int)param.LanguageType);

			masterData = DataManager.I.MasterConfigSytem.Get(MasterConfigSystemConst.ROW.IsWindowMode);
			itemList[6].SetTextID(masterData.TitleTextID, masterData.MessageTextIDList);
			itemList[6].SetToggle(param.IsWindowMode);

			// Refreshes every row's message text after all text IDs have been set.
			UpdateItemListLanguage();
		}

		private void Update()
		{
			// Restarting the sample each time it ends keeps the preview looping while the page is
			// active.
			if (messageView.IsEnd)
			{
				ResetMessage();
			}
		}

		/// <summary>
		/// カーソル移動
		/// </summary>
		public void MoveCursor(bool isUp)
		{
			buttonGroup.UpdateCursor(isPrev: isUp, isNext: !isUp);
		}

		/// <summary>
		/// メッセージのリセット
		/// </summary>
		public void ResetMessage()
		{
			messageView.ApplyParam(messageData);
		}

		/// <summary>
		/// メッセージウィンドウの透過度更新
		/// </summary>
		public void UpdateMessageWindowOpacity()
		{
			messageView.UpdateWindowOpacity();
		}

		/// <summary>
		/// ウィンドウモードメニューの削除
		/// </summary>
		private void RemoveWindowMode()
		{
			RemoveMenuButton(windowModeButton);
		}

		/// <summary>
		/// 言語メニューの削除
		/// </summary>
		private void RemoveLanguage()
		{
			RemoveMenuButton(laungaugeButton);
		}


		/// <summary>
		/// 言語メニューの追加
		/// </summary>
		private void AddLaunguage()
		{
			// Guard makes repeated opens in the title scene harmless, so the button is never added
			// twice.
			if (buttonGroup.ButtonList.Contains(laungaugeButton))
			{
				return;
			}

			buttonGroup.AddButton(laungaugeButton);
			laungaugeButton.gameObject.SetActive(true);
		}

		/// <summary>
		/// メニューボタンの削除
		/// </summary>
		private void RemoveMenuButton(SelectableButton button)
		{
			// Same guard for removal: opening again outside the title scene leaves the group
			// untouched.
			if (!buttonGroup.ButtonList.Contains(button))
			{
				return;
			}

			buttonGroup.RemoveButton(button);
			button.gameObject.SetActive(false);
		}

		/// <summary>
		/// 項目の選択状態の更新
		/// </summary>
		private void UpdateListItemSelectState()
		{
			for (int i = 0; i < itemList.Length; i++)
			{
				// Id 3 selected highlights itemList[2], the window opacity row; every other row is
				// cleared.
				var isSelect = buttonGroup.SelectedButtonID - 1 == i;

				itemList[i].IsSelect = isSelect;
			}
		}

		/// <summary>
		/// アイテムリストの言語更新
		/// </summary>
		public void UpdateItemListLanguage()
		{
			foreach (var item in itemList)
			{
				item.UpdateMessageText();
			}
		}


		/// <summary>
		/// 選択メニューの値を1つ増やす
		/// </summary>
		public void AddValueSelectMenu(bool isRepeat)
		{
			// The 1-based button id minus one is the row index.
			itemList[buttonGroup.SelectedButtonID - 1].AddValue(isRepeat);
		}

		/// <summary>
		/// 選択メニューの値を1つ減らす
		/// </summary>
		public void SubValueSelectMenu(bool isRepeat)
		{
			itemList[buttonGroup.SelectedButtonID - 1].SubValue(isRepeat);
		}

		public void OnChangedValue(Action<Menu, ConfigListItem> action)
		{
			onChangedValue = action;
		}
	}
}
