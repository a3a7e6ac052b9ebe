/*
 * Header view that fills the chapter, opponent and title texts from the game and character caches
 * and passes deck count, deck maximum and level to two balloon views. Black-out object sets,
 * tagged by type, can be shown or hidden all at once or one type at a time. The play methods
 * forward to the balloons' entry and exit animations, and the open methods hand off to the menu
 * dialog or to the profile and deck scenes.
 */
using System;
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Define;
using Project.Scene;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
	public sealed class NewHeaderView : BaseAnimationView<(GameCacheData gameCacheData, CharacterStatusCacheData charaAddCacheData)>
	{
		/// <summary>
		/// Tags for black-out sets; each per-type setter looks for the first set with its tag.
		/// </summary>
		public enum BlackOutObjectType
		{
			MenuButton,
			ProfileButton,
			DeckButton,
			ChapterInfomation,
		}
		
		[System.Serializable]
		private sealed class BlackOutObjectSet
		{
			public BlackOutObjectType type;
			public GameObject baseObj;
			public GameObject buttonBalloon;
			public GameObject buttonIcon;
		}

		[SerializeField]
		private Button menuButton = default;

		[SerializeField]
		private Button profileButton = default;

		[SerializeField]
		private Button deckButton = default;

		[SerializeField]
		private Text chapterNumText = default;

		[SerializeField]
		private Text enemyCharaNameText = default;

		[SerializeField]
		private Text blackOutChapterNumText = default;

		[SerializeField]
		private Text blackOutEnemyCharaNameText = default;

		[SerializeField]
		private Text princessInfoTitle = default;
		
		[SerializeField]
		private Text battleDeckInfoTitle = default;

		[SerializeField]
		private HeaderProfileBalloonView profileBalloonView = default;
		
		[SerializeField]
		private HeaderBattleDeckBalloonView battleDeckBalloonView = default;

		/// <summary>
		/// Sets are matched by type, not position, so their order does not matter to the per-type
		/// setters.
		/// </summary>
		[SerializeField]
		private BlackOutObjectSet[] blackOutObjectSet = default;

		public override bool Interactable
		{
			get => base.Interactable;
			set
			{
				// Keeps the three buttons in step with the view's flag.
				base.Interactable = value;
				this.menuButton.interactable = value;
				this.profileButton.interactable = value;
				this.deckButton.interactable = value;
			}
		}

		public override void ApplyParam((GameCacheData gameCacheData, CharacterStatusCacheData charaAddCacheData) param)
		{
			var chapterData = DataManager.I.MasterChapterTable.Get(
				param.charaAddCacheData.CharacterID, param.gameCacheData.Chapter);
			var enemyData = DataManager.I.MasterCharacter.Get(chapterData.OpponentCharacterID);

			// Each text here is optional and skipped when unassigned, but both balloon views are
			// used without a check and must be set.
			if (this.chapterNumText != null)
			{
				// Chapter 2 at phase 3 shows "2-3"; the black-out copy below uses the same format.
				this.chapterNumText.text = $"{chapterData.Chapter}-{param.gameCacheData.Phase}";
			}

			if (this.enemyCharaNameText != null)
			{
				TextManager.I.AttachText(this.enemyCharaNameText, enemyData.NameTextID);
			}

			if (this.princessInfoTitle != null)
			{
				TextManager.I.AttachText(this.princessInfoTitle, DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.PrincessInfo));
			}

			if (this.battleDeckInfoTitle != null)
			{
				TextManager.I.AttachText(this.battleDeckInfoTitle, DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.BattleDeck));
			}

			if (this.blackOutChapterNumText != null)
			{
				this.blackOutChapterNumText.text = $"{chapterData.Chapter}-{param.gameCacheData.Phase}";
			}

			if (this.blackOutEnemyCharaNameText != null)
			{
				TextManager.I.AttachText(this.blackOutEnemyCharaNameText, enemyData.NameTextID);
			}
			
			this.ApplyDeckNum(param.gameCacheData.BattleDeck.UnitList.Count);
			// The maximum comes from the game config, not the cache.
			this.battleDeckBalloonView.ApplyDeckMaxNum(GameConfig.DeckNumMax);
			this.ApplyCharacterLevel(param.charaAddCacheData.Level);
		}
		
		/// <summary>
		/// Updates only the balloon's texts; the level-up animation is played separately through
		/// PlayLevelUpBeforeAnime and PlayLevelUpAfterAnime.
		/// </summary>
		public void ApplyCharacterLevel(int level)
		{
			this.profileBalloonView.ApplyLevel(level);
		}
		
		public void ApplyDeckNum(int num)
		{
			this.battleDeckBalloonView.ApplyDeckNum(num);
		}

		public void SetActiveAllBlackOutObject(bool isBlackOut)
		{
			// Visits every set, including any with repeated types, unlike the per-type setters,
			// which stop at the first match.
			for (int i = 0; i < this.blackOutObjectSet.Length; i++)
			{
				if (this.blackOutObjectSet[i].baseObj != null)
				{
					this.blackOutObjectSet[i].baseObj.SetActive(isBlackOut);
				}

				if (this.blackOutObjectSet[i].buttonBalloon != null)
				{
					this.blackOutObjectSet[i].buttonBalloon.SetActive(isBlackOut);
				}

				if (this.blackOutObjectSet[i].buttonIcon != null)
				{
					this.blackOutObjectSet[i].buttonIcon.SetActive(isBlackOut);
				}
			}
		}

		public void SetActiveMenuButtonBlackOutObject(bool isBlackOut)
		{
			foreach (var objSet in this.blackOutObjectSet)
			{
				if (objSet.type == BlackOutObjectType.MenuButton)
				{
					if (objSet.baseObj != null)
					{
						objSet.baseObj.SetActive(isBlackOut);
					}

					if (objSet.buttonBalloon != null)
					{
						objSet.buttonBalloon.SetActive(isBlackOut);
					}

					if (objSet.buttonIcon != null)
					{
						objSet.buttonIcon.SetActive(isBlackOut);
					}
					// Only the first set tagged MenuButton is changed; later sets with that tag
					// are left as they are.
					break;
				}
			}
		}

		public void SetActiveProfileButtonBlackOutObject(bool isBlackOut)
		{
			foreach (var objSet in this.blackOutObjectSet)
			{
				if (objSet.type == BlackOutObjectType.ProfileButton)
				{
					if (objSet.baseObj != null)
					{
						objSet.baseObj.SetActive(isBlackOut);
					}

					if (objSet.buttonBalloon != null)
					{
						objSet.buttonBalloon.SetActive(isBlackOut);
					}

					if (objSet.buttonIcon != null)
					{
						objSet.buttonIcon.SetActive(isBlackOut);
					}
					// As with the menu button, the first ProfileButton set wins.
					break;
				}
			}
		}

		public void SetActiveDeckButtonBlackOutObject(bool isBlackOut)
		{
			foreach (var objSet in this.blackOutObjectSet)
			{
				if (objSet.type == BlackOutObjectType.DeckButton)
				{
					if (objSet.baseObj != null)
					{
						objSet.baseObj.SetActive(isBlackOut);
					}

					if (objSet.buttonBalloon != null)
					{
						objSet.buttonBalloon.SetActive(isBlackOut);
					}

					if (objSet.buttonIcon != null)
					{
						objSet.buttonIcon.SetActive(isBlackOut);
					}
					// Stops at the first DeckButton set.
					break;
				}
			}
		}

		public void SetActiveChapterInfomationBlackOutObject(bool isBlackOut)
		{
			foreach (var objSet in this.blackOutObjectSet)
			{
				if (objSet.type == BlackOutObjectType.ChapterInfomation)
				{
					if (objSet.baseObj != null)
					{
						objSet.baseObj.SetActive(isBlackOut);
					}

					if (objSet.buttonBalloon != null)
					{
						objSet.buttonBalloon.SetActive(isBlackOut);
					}

					if (objSet.buttonIcon != null)
					{
						objSet.buttonIcon.SetActive(isBlackOut);
					}
					// Stops at the first ChapterInfomation set.
					break;
				}
			}
		}

		public void PlayObtainUnitBeforeAnime(Action onFinish)
		{
			// Passing true colors the deck effect text with the add color before the entry
			// animation; onFinish runs when that animation ends.
			this.battleDeckBalloonView.PlayBalloonBeforeAnime(true, onFinish);
		}

		public void PlayObtainUnitAfterAnime(Action onFinish)
		{
			this.battleDeckBalloonView.PlayBalloonAfterAnime(onFinish);
		}

		public void PlayLevelUpBeforeAnime(Action onFinish)
		{
			// Same pattern for the level balloon, again always with the add color.
			this.profileBalloonView.PlayBalloonBeforeAnime(true, onFinish);
		}

		public void PlayLevelUpAfterAnime(Action onFinish)
		{
			this.profileBalloonView.PlayBalloonAfterAnime(onFinish);
		}

		public void OpenGameMenuDialog(Action onClosedGameMenu)
		{
			var gameMenuDialog = DialogManager.I.InstantiateGameMenuDialog();
			gameMenuDialog.OnResume(
				() =>
				{
					// Resuming closes the dialog and passes the caller's callback as the
					// completion action of Close.
					gameMenuDialog.Close(()=> { onClosedGameMenu?.Invoke(); } );
				});				
		}
		
		public void OpenProfile(bool isFadeOut = true)
		{
			// Forwards isFadeOut to the profile scene fetched from the scene manager.
			SceneManager.I.Get<ProfileScene>().OpenProfile(isFadeOut);
		}

		public void OpenDeck(bool isFadeOut = true)
		{
			SceneManager.I.Get<BattleDeckScene>().OpenBattleDeck(isFadeOut);
		}

		public void OnClickMenuButton(System.Action action)
		{
			// Listeners are added without clearing earlier ones, so each call stacks another
			// action on the button; the same holds for the two setters below.
			this.menuButton.onClick.AddListener(() => { action?.Invoke(); });
		}

		public void OnClickProfileButton(System.Action action)
		{
			this.profileButton.onClick.AddListener(() => { action?.Invoke(); });
		}

		public void OnClickDeckButton(System.Action action)
		{
			this.deckButton.onClick.AddListener(() => { action?.Invoke(); });
		}
	}
}
