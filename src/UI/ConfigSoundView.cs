/*
 * Builds and drives the sound settings page: four fixed volume rows plus one voice row cloned per
 * master character, all navigated through one looping button group. Setup clones the character
 * rows, renumbers every button from 1 and appends each character's items to itemList, so a
 * selected button id minus one indexes the matching row for value changes and highlighting. Slider
 * changes are forwarded through the two callbacks registered by OnChangedVolumeValue and
 * OnChangedCharaVoice. ApplyParam fills the rows from a SoundConfigCacheData, and OnOpen returns
 * the cursor to the Master row.
 */
namespace Project.UI
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using Project.Data;
	using Project.Common;
	using Project.Db;

	/// <summary>
	/// Sound設定画面
	/// </summary>
	public sealed class ConfigSoundView : BaseAnimationView<SoundConfigCacheData>, IConfigPageView
	{
		/// <summary>
		/// メニュー
		/// </summary>
		public enum Menu
		{
			/// <summary>
			/// None takes 0 so Master to Voice equal the 1-based button ids 1 to 4; MenuMax (5)
			/// marks where character voice button ids begin.
			/// </summary>
			None,
			Master,
			Bgm,
			Se,
			Voice,
			MenuMax
		}

		/// <summary>
		/// ボタングループ
		/// </summary>
		[SerializeField] private LoopSelectableButtonGroup buttonGroup;

		/// <summary>
		/// 項目リスト
		/// </summary>
		[SerializeField] List<ConfigListItem> itemList;

		/// <summary>
		/// キャラの音声設定プレハブ
		/// </summary>
		[SerializeField] private ConfigCharaVoiceListItem charaVoicePrefab;

		[SerializeField] protected SelectContentFocusScroll focusScroll;

		/// <summary>
		/// キャラの音声設定リスト
		/// </summary>
		private List<ConfigCharaVoiceListItem> charaVoiceList = new List<ConfigCharaVoiceListItem>();

		private Action<Menu, ConfigListItem> onChangedVolumeValue;
		private Action<int, ConfigCharaVoiceListItem.Menu, ConfigListItem> onChangedCharaVoice;

		protected override void OnInit()
		{
			buttonGroup.Init();
			// The prefab stays hidden as a template; each clone made in Setup is switched on after
			// its buttons are registered.
			charaVoicePrefab.gameObject.SetActive(false);
			buttonGroup.Selectable = true;
			// Id 1 is the Master row.
			buttonGroup.ChangeSelectState(1);
		}

		public override void Setup()
		{
			var characterDataList = DataManager.I.MasterCharacter.GetAll();

			foreach (var chara in characterDataList)
			{
				var obj = Instantiate(charaVoicePrefab.gameObject, charaVoicePrefab.transform.parent);
				var charaVoiceItem = obj.GetComponent<ConfigCharaVoiceListItem>();
				charaVoiceList.Add(charaVoiceItem);
				charaVoiceItem.Setup();
				charaVoiceItem.ApplyCharacterID(chara.ID);

				foreach (var button in charaVoiceItem.ButtonList)
				{
					buttonGroup.AddButton(button);
				}

				obj.SetActive(true);
			}

			for (int i = 0; i < buttonGroup.ButtonList.Count; i++)
			{
				// Ids are assigned after the voice buttons are added, so the fixed rows get 1 to 4
				// and character buttons continue from 5 in the order they were added.
				buttonGroup.ButtonList[i].id = 1 + i;
			}

			buttonGroup.Setup();

			for (int i = 0; i < itemList.Count; i++)
			{
				itemList[i].Setup();

				// Copying into a per-iteration local keeps each callback bound to its own row;
				// capturing i instead would give every callback the loop's final value.
				var menu = (Menu)(i + 1);
				itemList[i].OnChangedValue(() =>
				{
					onChangedVolumeValue?.Invoke(menu, itemList[((int)menu) - 1]);
				});
			}

			foreach (var voice in charaVoiceList)
			{
				for (int i = 0; i < voice.ItemList.Length; i++)
				{
					// Appended in the same character order as their buttons were added to the
					// group, so itemList position lines up with button id minus one, which
					// AddValueSelectMenu, SubValueSelectMenu and UpdateListItemSelectState rely
					// on.
					itemList.Add(voice.ItemList[i]);

					// ラムダ取り回し対策
					// の為の変数定義
					var charaId = voice.CharacterID;
					var menu = (ConfigCharaVoiceListItem.Menu)(i + 1);

					voice.ItemList[i].OnChangedValue(() =>
					{
						onChangedCharaVoice?.Invoke(charaId, menu, voice.ItemList[((int)menu) - 1]);
					});
				}
			}

			buttonGroup.OnSelectedButton((id) =>
			{
				SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
				UpdateListItemSelectState();
			});
		}

		protected override void OnOpen()
		{
			base.OnOpen();
			buttonGroup.ChangeSelectState(1);
			UpdateListItemSelectState();
			focusScroll.Reset();

			foreach (var item in itemList)
			{
				item.UpdateMessageText();
			}

			var characterDataList = DataManager.I.MasterCharacter.GetAll();

			for (int i = 0; i < charaVoiceList.Count; i++)
			{
				var voiceItem = charaVoiceList[i];
				// Relies on GetAll returning characters in the same order as in Setup, since
				// charaVoiceList was built from that sequence.
				var charaData = characterDataList[i];
				voiceItem.UpdateNameText(charaData.NameTextID);
			}
		}

		public override void ApplyParam(SoundConfigCacheData param)
		{
			var masterData = DataManager.I.MasterConfigSound.Get(MasterConfigSoundConst.ROW.Master);

			// Indices 0 to 3 follow Menu order minus one: Master, BGM, SE, Voice.
			itemList[0].SetTextID(masterData.TitleTextID, masterData.MessageTextIDList);
			itemList[0].SetSliderValue(param.MasterVolume);

			masterData = DataManager.I.MasterConfigSound.Get(MasterConfigSoundConst.ROW.BGM);

			itemList[1].SetTextID(masterData.TitleTextID, masterData.MessageTextIDList);
			itemList[1].SetSliderValue(param.BgmVolume);

			masterData = DataManager.I.MasterConfigSound.Get(MasterConfigSoundConst.ROW.SE);

			itemList[2].SetTextID(masterData.TitleTextID, masterData.MessageTextIDList);
			itemList[2].SetSliderValue(param.SeVolume);

			masterData = DataManager.I.MasterConfigSound.Get(MasterConfigSoundConst.ROW.Voice);

			itemList[3].SetTextID(masterData.TitleTextID, masterData.MessageTextIDList);
			itemList[3].SetSliderValue(param.VoiceVolume);

			foreach (var voice in charaVoiceList)
			{
				voice.ApplyParam(param);
			}

			focusScroll.Reset();
		}

		/// <summary>
		/// カーソル移動
		/// </summary>
		public void MoveCursor(bool isUp)
		{
			buttonGroup.UpdateCursor(isPrev: isUp, isNext: !isUp);
			var targetButton = buttonGroup.SelectedButton;

			// Ids 1 to 4 are fixed rows and are focused directly; id 5, the first character
			// button, falls to the else branch, which scrolls to the whole character row that owns
			// it.
			if (targetButton.id < (int)Menu.MenuMax)
			{
				focusScroll.Focus(targetButton.transform as RectTransform, 0.25f);
			}
			else
			{
				foreach (var item in charaVoiceList)
				{
					if (item.ButtonList.Contains(targetButton))
					{
						focusScroll.Focus(item.transform as RectTransform, 0.25f);
					}
				}
			}
		}

		/// <summary>
		/// 選択メニューの値を1つ増やす
		/// </summary>
		public void AddValueSelectMenu(bool isRepeat)
		{
			// Subtracting one turns the 1-based button id into the itemList index, reaching a
			// character voice item for ids above 4.
			itemList[buttonGroup.SelectedButtonID - 1].AddValue(isRepeat);
		}

		/// <summary>
		/// 選択メニューの値を1つ減らす
		/// </summary>
		public void SubValueSelectMenu(bool isRepeat)
		{
			itemList[buttonGroup.SelectedButtonID - 1].SubValue(isRepeat);
		}

		/// <summary>
		/// 項目の選択状態の更新
		/// </summary>
		private void UpdateListItemSelectState()
		{
			var selectedButton = buttonGroup.SelectedButton;

			for (int i = 0; i < buttonGroup.ButtonList.Count; i++)
			{
				// A row is selected when its button id minus one equals its index.
				var isSelect = selectedButton.id - 1 == i;

				itemList[i].IsSelect = isSelect;
			}

			foreach (var voice in charaVoiceList)
			{
				// A character row is lit whenever any of its buttons holds the selection.
				voice.IsOn = voice.ButtonList.Contains(selectedButton);
			}
		}

		public void OnChangedVolumeValue(Action<Menu, ConfigListItem> action)
		{
			onChangedVolumeValue = action;
		}

		public void OnChangedCharaVoice(Action<int, ConfigCharaVoiceListItem.Menu, ConfigListItem> action)
		{
			onChangedCharaVoice = action;
		}
	}
}
