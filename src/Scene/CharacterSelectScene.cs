/*
 * Runs the character selection screen. OnPreLoad loads each character's image, background and
 * select voices plus the shared sounds and BGM, OnLoad records which characters are unlocked, and
 * OnSetup wires the input callbacks. Moving the cursor updates the detail panel and background.
 * Picking a card opens the confirm view, and deciding stores the character as the game's start
 * data, then waits for voices before GameFlowManager.I.Exec. Cancel returns to browsing, and Back
 * goes to the title. Each input handler sets the controller state to None before acting, and later
 * steps set a browsing or confirm state again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using Framework;
using Project.Common;
using Project.Db;
using Project.UI;
using Project.App.CharacterSelect;

namespace Project.Scene
{
	/// <summary>
	/// 対戦キャラクター選択画面シーン.
	/// </summary>
	public sealed class CharacterSelectScene : MainScene
	{
		[SerializeField] private Text titleText = default;
		[SerializeField] private Image bgImage = default;

		[SerializeField] private CharacterSelectHeaderView headerView = default;
		[SerializeField] private GuideView guideView = default;
		[SerializeField] private CharacterSelectCardView cardView = default;
		[SerializeField] private CharacterSelectDetailView detailView = default;
		[SerializeField] private CharacterSelectConfirmView confirmView = default;

		[SerializeField] private CharacterSelectInputController input = default;
		[SerializeField] private CharacterSelectTutorialController tutorial = default;

		public override SceneID ID => SceneID.CharacterSelect;
		public CharacterSelectHeaderView HeaderView => headerView;
		public CharacterSelectCardView CardView => cardView;
		public CharacterSelectDetailView DetailView => detailView;
		public CharacterSelectConfirmView ConfirmView => confirmView;
		public CharacterSelectInputController Input => input;

		/// <summary>
		/// Maps character ID to its unlocked flag; filled in OnLoad and indexed directly by every
		/// callback, so each ID they receive must have a master character row.
		/// </summary>
		private Dictionary<int, bool> unlockList = new Dictionary<int, bool>();
		/// <summary>
		/// Maps character ID to its background sprite, taken once after preload so a cursor move
		/// only swaps the sprite.
		/// </summary>
		private Dictionary<int, Sprite> bgList = new Dictionary<int, Sprite>();

		/// <summary>
		/// -1 means no card is hovered yet, so the first hover always updates; OnSetup resets it.
		/// </summary>
		private int currentOnCusorCardId = -1;

		protected override void OnAwake()
		{
			headerView.Init();
			detailView.Init();
			cardView.Init();
			confirmView.Init();
			guideView.Init();
			// Hidden until a card is picked; the cancel handler hides it again after the view
			// closes.
			confirmView.gameObject.SetActive(false);
		}

		public override IEnumerator OnPreLoad()
		{
			var characterList = DataManager.I.MasterCharacter.GetAll();
			foreach (var master in characterList)
			{
				var characterResourceData = DataManager.I.MasterCharacterResource.Get(master.ID);
				// Every character's assets load, locked or not, since locked cards still show
				// their image and background.
				AssetLoader.I.LoadAsset(characterResourceData.CharacterImageRID);
				AssetLoader.I.LoadAsset(characterResourceData.CharacterSelectBgRID);

				var selectVoiceRID = VoiceManager.I.GetCharaSelectVoiceRID(master.ID);
				var selectedVoiceRID = VoiceManager.I.GetCharaSelectedVoiceRID(master.ID);
				AssetLoader.I.LoadAsset(selectVoiceRID);
				AssetLoader.I.LoadAsset(selectedVoiceRID);
			}
			var bgmRID = DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.TitleBgmRID);
			AssetLoader.I.LoadAsset(bgmRID);
			var drawRID = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CardDraw);
			var strongDrawRID = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CardDrawStrong);
			var cancelRID = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel);
			var decideRID = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide3);
			AssetLoader.I.LoadAsset(drawRID);
			AssetLoader.I.LoadAsset(strongDrawRID);
			AssetLoader.I.LoadAsset(cancelRID);
			AssetLoader.I.LoadAsset(decideRID);
			while (AssetLoader.I.IsLoading)
				yield return null;

			// Sprites are read only after the IsLoading wait, so the backgrounds are cached in a
			// second pass over the same list.
			foreach (var master in characterList)
			{
				var characterResourceData = DataManager.I.MasterCharacterResource.Get(master.ID);
				bgList.Add(master.ID, AssetLoader.I.GetSprite(characterResourceData.CharacterSelectBgRID));
			}
		}

		public override IEnumerator OnLoad()
		{
			var cache = DataManager.I.Cache;
			var characterList = DataManager.I.MasterCharacter.GetAll();
			foreach (var master in characterList)
				unlockList.Add(master.ID, master.UnlockClearCharacterNum <= cache.System.ClearCharacterNum);

			yield break;
		}

		protected override void OnSetup()
		{
			input.Setup();
			input.ChangeState(CharacterSelectInputController.State.None);

			headerView.Setup();
			cardView.Setup();
			confirmView.Setup();

			currentOnCusorCardId = -1;
			cardView.OnSelectCard(id =>
			{
				// Hovering over the same card again does nothing, so the draw sound and voice play
				// once per card change.
				if (currentOnCusorCardId == id)
					return;

				currentOnCusorCardId = id;

				var characterStatus = DataManager.I.Cache.System.GetCharacterStatusCacheData(id);
				detailView.ApplyParam((characterStatus, unlockList[id]));
				bgImage.sprite = bgList[id];

				var drawRID = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CardDraw);
				SoundManager.I.PlayOnShotSe(drawRID);

				// Locked cards still update the details, background and draw sound, but they stop
				// here without playing a voice.
				if (!unlockList[id])
					return;

				SoundManager.I.StopAllVoice();
				var voice = VoiceManager.I.GetCharaSelectVoiceRID(id);
				SoundManager.I.PlaySystemVoice(id, voice);
			});
			// Picking a locked card is ignored. Otherwise the selected voice and the strong draw
			// sound play, input is set to None while the confirm view opens, and the after-select
			// state is set in the Open callback.
			input.OnSeletedCard(id =>
			{
				if (!unlockList[id])
					return;

				var voice = VoiceManager.I.GetCharaSelectedVoiceRID(id);
				SoundManager.I.PlaySystemVoice(id, voice);
				input.ChangeState(CharacterSelectInputController.State.None);
				var drawRID = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CardDrawStrong);
				SoundManager.I.PlayOnShotSe(drawRID);

				confirmView.Open(() =>
				{
					input.ChangeState(CharacterSelectInputController.State.CharacterSelectAfter);
				});
			});
			input.OnDecidedCard(id =>
			{
				if (!unlockList[id])
					return;

				input.ChangeState(CharacterSelectInputController.State.None);
				var decideRID = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide3);
				SoundManager.I.PlayOnShotSe(decideRID);

				// The chosen ID is stored as the game's start data before the tutorial step and
				// the flow coroutine run.
				DataManager.I.Cache.Game.SetupStartData(id);
				if (tutorial.IsPlayingTutorial)
					tutorial.NextStep();
				StartCoroutine(ProcCharacterSelectedFlow());
			});
			input.OnCancelCard(() =>
			{
				input.ChangeState(CharacterSelectInputController.State.None);
				var cancelRID = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel);
				SoundManager.I.PlayOnShotSe(cancelRID);
				confirmView.Close(() =>
				{
					// While the tutorial runs, cancelling returns to the tutorial's browsing state
					// instead of the normal one.
					if (!tutorial.IsPlayingTutorial)
						input.ChangeState(CharacterSelectInputController.State.CharacterSelectBefore);
					else
						input.ChangeState(CharacterSelectInputController.State.TutorialCharacterSelectBefore);

					confirmView.gameObject.SetActive(false);
				});
			});
			input.OnBack(() =>
			{
				input.ChangeState(CharacterSelectInputController.State.None);
				var cancelRID = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel);
				SoundManager.I.PlayOnShotSe(cancelRID);
				// Input stays None from here, so no more card input is handled during the move to
				// the title.
				SceneManager.I.TransitionScene(SceneID.Title, 0.5f, 0.5f);
			});
		}

		public override void OnApply()
		{
			var titleData = DataManager.I.MasterCharacterSelectText.Get(MasterCharacterSelectTextConst.ROW.Title);
			TextManager.I.AttachText(titleText, titleData, TextManager.FontType.Common);

			var playerRank = DataManager.I.Cache.System.PlayerRank;
			headerView.ApplyParam(playerRank);

			cardView.ApplyParam(unlockList);
			guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectLeftRightAndDecision);
		}

		protected override void OnInit()
		{
			headerView.Open();
			cardView.Open();
			detailView.Open();
			guideView.Open();
		}

		public override void OnStart()
		{
			// An unfinished tutorial starts instead of enabling normal browsing; only a finished
			// tutorial sets CharacterSelectBefore here.
			if (!tutorial.IsFinished)
				tutorial.StartTutorial();
			else
				input.ChangeState(CharacterSelectInputController.State.CharacterSelectBefore);
			var bgmRID = DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.TitleBgmRID);
			SoundManager.I.PlayBgm(bgmRID, false, isLoop: true);
		}

		public override void OnClose()
		{
			cardView.Interactable = false;
		}

		public override void OnFinish()
		{
			SceneManager.I.Get<TransitionScene>().ChangeTransition(TransitionScene.TransitionType.SingleColor);
			AssetLoader.I.UnloadAssetBundle();
		}

		IEnumerator ProcCharacterSelectedFlow()
		{
			// Waits until no voice is playing, so the selected voice is heard in full, then
			// advances the flow and fades the BGM over 0.5.
			while (SoundManager.I.IsPlayingVoice())
				yield return null;

			GameFlowManager.I.Exec();
			SoundManager.I.FadeOutBgm(0.5f);
		}

		public override void OnChangeInputInterface()
		{
			guideView.OnChangeInputInterface();
			headerView.OnChangeInputInterface();
		}
	}
}
