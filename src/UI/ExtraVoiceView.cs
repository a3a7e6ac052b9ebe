/*
 * Lists one button per extra voice of a character and reports presses to a callback set by the
 * caller. Setup wires the button group, playing a cursor sound on selection and forwarding
 * presses. ApplyParam reuses a growing pool of cloned buttons, labels them by clear state and
 * selects the first. MoveCursor steps the selection and scrolls it into view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Project.Common;
using Project.Data;
using UnityEngine.UI;
using Project.Db;

namespace Project.UI
{
	public sealed class ExtraVoiceView : BaseAnimationView<int>
	{
		[SerializeField]
		private ShadowCharacter character = default;

		[SerializeField]
		private Text nameText = default;

		[SerializeField]
		private LoopSelectableButtonGroup buttonGroup = default;

		[SerializeField]
		private ExtraItemButton buttonPrefab = default;

		[SerializeField]
		protected SelectContentFocusScroll focusScroll = default;
		
		/// <summary>
		/// Set by OnSelectedButton; presses before that invoke nothing.
		/// </summary>
		private System.Action<int> onSelectedButton = default;

		private List<ExtraItemButton> buttonList = new List<ExtraItemButton>();

		public int CharacterID { get; private set; }
		
		public bool IsLocked { get; private set; }

		public int SelectButtonID => this.buttonGroup.SelectedButtonID;

		protected override void OnInit()
		{
			// The prefab is only a template for clones, so it stays hidden.
			this.buttonPrefab.gameObject.SetActive(false);
		}

		public override void Setup()
		{
			this.buttonGroup.OnSelectedButton(
				id => { SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1)); });

			this.buttonGroup.OnPressedButton(
				id => { this.onSelectedButton?.Invoke(id); });
		}
		
		public override void ApplyParam(int param)
		{
			this.CharacterID = param;
			CharacterStatusCacheData characterStatusCacheData = DataManager.I.Cache.System.GetCharacterStatusCacheData(param);
			// A character counts as locked until its game is cleared.
			this.IsLocked = characterStatusCacheData.IsGameClear == false;
			
			List<Data.MasterExtraVoice.Data> masterExtraVoiceList = DataManager.I.MasterExtraVoice.GetFromCharacterID(param);
			// Buttons are only ever added, never destroyed, so the pool grows to the largest list
			// shown. For example, 5 pooled and 3 voices gives -2, so nothing is made and the extra
			// two are hidden.
			int diff = masterExtraVoiceList.Count - this.buttonList.Count;

			if (diff > 0)
			{
				for (int i = 0; i < diff; i++)
				{
					this.buttonList.Add(GameObject.Instantiate(this.buttonPrefab, this.buttonPrefab.transform.parent));
				}
			}

			for (int i = 0; i < this.buttonList.Count; i++)
			{
				ExtraItemButton button = this.buttonList[i];
				// Pooled buttons past the end of this list are hidden and taken out of the group;
				// the rest get the voice ID and join it.
				if (masterExtraVoiceList.Count <= i)
				{
					button.gameObject.SetActive(false);
					this.buttonGroup.RemoveButton(button);
				}
				else
				{
					var masterExtraVoice = masterExtraVoiceList[i];
					button.id = masterExtraVoice.ID;
					
					this.buttonGroup.AddButton(button);
					button.gameObject.SetActive(true);
					
					if (characterStatusCacheData.IsGameClear)
					{
						button.ApplyTextID(DataManager.I.MasterExtraVoice.Get(button.id).TextID);
					}
					else
					{
						// Before clearing, every button shows the same common placeholder text
						// instead of the voice title.
						button.ApplyTextID(DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.Unlcok));
					}
				}
			}

			this.character.ApplyParam(param);
			TextManager.I.AttachText(this.nameText,
				DataManager.I.MasterCharacter.Get(this.CharacterID).NameTextID);

			// The first pooled button is selected and the scroll reset, so each new character
			// starts from its first entry.
			this.buttonGroup.ChangeSelectState(this.buttonGroup.ButtonList[0].id);

			focusScroll.Reset();
		}
		
		public void MoveCursor(bool isUp)
		{
			// The second argument is the opposite of isUp; after the move the scroll focuses the
			// newly selected button.
			this.buttonGroup.UpdateCursor(isUp, isUp == false);
			var newButton = this.buttonGroup.SelectedButton;
			this.focusScroll.Focus(newButton.transform as RectTransform);
		}

		public void OnSelectedButton(System.Action<int> action)
		{
			this.onSelectedButton = action;
		}
	}
}
