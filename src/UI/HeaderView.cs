/*
 * Fills an in-game header from the game cache and character cache: chapter and phase, opponent
 * name, money, level and deck size. A scene ID picks which of four title objects is visible, money
 * changes count up over a fixed unscaled duration, and the three buttons follow Interactable and
 * take their click actions from the caller.
 */
using System.Collections;
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Define;
using Project.Scene;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

namespace Project.UI
{
	public sealed class HeaderView : BaseAnimationView<(GameCacheData gameCacheData, CharacterStatusCacheData charaAddCacheData)>
	{
		/// <summary>
		/// Seconds the money count takes to go from the old to the new amount.
		/// </summary>
		[SerializeField]
		private float moneyChangeAnimeDuration = 0.5f;

		[SerializeField]
		private GameObject actionSelectTitleObj = default;

		[SerializeField]
		private GameObject shopTitleObj = default;
		
		[SerializeField]
		private GameObject campTitleObj = default;

		[SerializeField]
		private GameObject rewardTitleObj = default;

		[SerializeField]
		private Text chapterNumText = default;
		
		[SerializeField]
		private Text enemyCharaNameText = default;

		[SerializeField]
		private Text moneyText = default;

		[SerializeField]
		private Text charaLevelText = default;

		[SerializeField]
		private Text cardNumText = default;

		[SerializeField] private Button battleDeckButton;

		[SerializeField] private Button profileButton;

		[SerializeField] private Button menuButton;

		/// <summary>
		/// Kept so a new money change can stop the one still running.
		/// </summary>
		private Coroutine moneyAnimeCoroutine = null;

		public override bool Interactable
		{
			get => base.Interactable;
			set
			{
				base.Interactable = value;
				// Keeps all three buttons in step with the view's flag.
				this.battleDeckButton.interactable = value;
				this.profileButton.interactable = value;
				this.menuButton.interactable = value;
			}
		}

		public override void ApplyParam((GameCacheData gameCacheData, CharacterStatusCacheData charaAddCacheData) param)
		{
			var chapterData = DataManager.I.MasterChapterTable.Get(param.charaAddCacheData.CharacterID, param.gameCacheData.Chapter);
			var enemyData = DataManager.I.MasterCharacter.Get(chapterData.OpponentCharacterID);
			
			// The chapter comes from the master chapter row and the phase from the cache, so
			// chapter 2 phase 3 reads "2-3".
			this.chapterNumText.text = $"{chapterData.Chapter}-{param.gameCacheData.Phase}";
			this.enemyCharaNameText.text = DataManager.I.MasterText.Get(enemyData.NameTextID);
			this.moneyText.text = param.gameCacheData.Money.ToString();
			this.charaLevelText.text = param.charaAddCacheData.Level.ToString();
			this.cardNumText.text = param.gameCacheData.BattleDeck.UnitList.Count.ToString();
		}

		public void ApplyCardNum(int num)
		{
			this.cardNumText.text = num.ToString();
		}
		
		public void ApplySceneID(BaseScene.SceneID sceneId)
		{
			// Each title is active only for its own scene; any other scene ID hides all four.
			this.actionSelectTitleObj.SetActive(sceneId == BaseScene.SceneID.ActionSelect);
			this.shopTitleObj.SetActive(sceneId == BaseScene.SceneID.Shop);
			this.campTitleObj.SetActive(sceneId == BaseScene.SceneID.Camp);
			this.rewardTitleObj.SetActive(sceneId == BaseScene.SceneID.Reward);
		}

		public void PlayChangeMoney(int before, int after)
		{
			// Stopping the running count keeps two coroutines from writing moneyText at once.
			if (this.moneyAnimeCoroutine != null)
				this.StopCoroutine(this.moneyAnimeCoroutine);

			this.moneyAnimeCoroutine = this.StartCoroutine(this.ProcChangeMoneyAnime(before, after));
		}

		private IEnumerator ProcChangeMoneyAnime(int before, int after)
		{
			float elapsed = 0;
			while (elapsed < this.moneyChangeAnimeDuration)
			{
				// Unscaled time keeps the count moving even when the time scale is zero or slowed.
				elapsed += Time.unscaledDeltaTime;
				// Lerp clamps its fraction to one and the cast truncates; going from 0 to 1000
				// over 0.5 s, 0.1 s in shows 200.
				this.moneyText.text = ((int)(Mathf.Lerp(before, after, elapsed / this.moneyChangeAnimeDuration))).ToString();

				yield return null;	
			}

			// Sets the exact final amount, which also covers a duration of zero or less where the
			// loop never runs.
			this.moneyText.text = after.ToString();
		}
		
		public void OnClickBattleDeckButton(System.Action action)
		{
			this.battleDeckButton.onClick.RemoveAllListeners();
			this.battleDeckButton.onClick.AddListener(() => { action?.Invoke(); });
		}

		public void OnClickProfileButton(System.Action action)
		{
			this.profileButton.onClick.RemoveAllListeners();
			this.profileButton.onClick.AddListener(() => { action?.Invoke(); });
		}

		public void OnClickMenuButton(System.Action action)
		{
			// Unlike the other two setters, this one does not clear earlier listeners, so each
			// call adds one more action.
			this.menuButton.onClick.AddListener(() => { action?.Invoke(); });
		}
		
	}
}
