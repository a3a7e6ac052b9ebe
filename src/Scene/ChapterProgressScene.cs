/*
 * Plays one of three chapter animations: the first chapter's matchup, the move from a beaten
 * opponent to the next one, or the completion of all chapters. OnPreLoad chooses which one from
 * the master chapter row for the cached character and chapter. It also switches the game flow
 * unless the local test flag is set, gives the chosen event its chapter and character IDs, and
 * requests every image, voice and sound that event uses. It then waits until the loader is idle.
 * OnStart runs the matching coroutine, which calls GameFlowManager.I.Exec once the event stops
 * playing, and OnFinish stops audio and unloads the bundles.
 */
using UnityEngine;
using System.Collections;

using Framework;
using Project.Common;
using Project.Db;
using Project.App.ChapterProgress;

namespace Project.Scene
{
	/// <summary>
	/// チャプター進行画面シーン.
	/// </summary>
	public sealed class ChapterProgressScene : MainScene
	{
		/// <summary>
		/// Only the event that matches eventType is set up and played; the other two are left
		/// untouched.
		/// </summary>
		[SerializeField] private ChapterProgressStartEvent startEvent = default;
		[SerializeField] private ChapterProgressNextEvent nextEvent = default;
		[SerializeField] private ChapterProgressCompleteEvent completeEvent = default;

		enum EventType
		{
			FirstChapter,
			Progress,
			Complete,
		}

		/// <summary>
		/// Set in OnPreLoad and read by OnStart, so OnPreLoad must run first; until then it holds
		/// the enum default, FirstChapter.
		/// </summary>
		private EventType eventType;

		public override SceneID ID => SceneID.ChapterProgress;

		public override IEnumerator OnPreLoad()
		{
			var isTest = DataManager.I.Cache.Local.IsTest;
			var cache = DataManager.I.Cache;
			var masterChapterData = DataManager.I.MasterChapterTable.Get(cache.Game.CharacterID, cache.Game.Chapter);
			// A positive EpilogueAdvID selects the completion event and the epilogue flow; a row
			// with 0 or less goes to the else branch.
			if (0 < masterChapterData.EpilogueAdvID)
			{
				// With the test flag set, the flow is not switched, but the event type is still
				// chosen and Exec is still called after the animation.
				if (!isTest)
					GameFlowManager.I.ChangeFlow(GameFlowManager.FlowType.ChapterEpilogue);
				eventType = EventType.Complete;
			}
			else
			{
				if (!isTest)
					GameFlowManager.I.ChangeFlow(GameFlowManager.FlowType.ChapterProgress);
				// Chapter 1 gives FirstChapter, and every later chapter gives Progress. For
				// example, chapter 3 gives Progress, and the Progress case below reads chapter 2's
				// row.
				eventType = masterChapterData.Chapter == 1 ? EventType.FirstChapter : EventType.Progress;
			}

			// アセットの読み込み開始
			var bgmRID = DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.ChapterProgressBgmRID);
			// Each LoadAsset call here only starts a load; the IsLoading loop at the end waits for
			// all of them, including this BGM.
			AssetLoader.I.LoadAsset(bgmRID);
			switch (eventType)
			{
				case EventType.FirstChapter:
				{
					// The first chapter has no earlier row, so both the player and the opponent
					// come from the current chapter's row.
					startEvent.Setup(masterChapterData.Chapter, masterChapterData.CharacterID, masterChapterData.OpponentCharacterID);
					var characterResourceData = DataManager.I.MasterCharacterResource.Get(masterChapterData.CharacterID);
					var opponentCharacterResourceData = DataManager.I.MasterCharacterResource.Get(masterChapterData.OpponentCharacterID);
					AssetLoader.I.LoadAsset(characterResourceData.ChapterProgressCharacterRID);
					AssetLoader.I.LoadAsset(characterResourceData.ChapterProgressNameRID);
					AssetLoader.I.LoadAsset(characterResourceData.ChapterProgressFlagRID);
					AssetLoader.I.LoadAsset(opponentCharacterResourceData.ChapterProgressCharacterRID);
					AssetLoader.I.LoadAsset(opponentCharacterResourceData.ChapterProgressNameRID);
					AssetLoader.I.LoadAsset(opponentCharacterResourceData.ChapterProgressFlagRID);
					var characterSelectedVoiceRID = VoiceManager.I.GetCharaSelectedVoiceRID(characterResourceData.CharacterID);
					var characterDuelVoiceRID = VoiceManager.I.GetCharacterDuelVoiceRID(characterResourceData.CharacterID);
					var oppoComCharVSVoiceRID = VoiceManager.I.GetCharacterVsVoiceRID(opponentCharacterResourceData.CharacterID);
					var oppoComCharDuelVoiceRID = VoiceManager.I.GetCharacterDuelVoiceRID(opponentCharacterResourceData.CharacterID);
					AssetLoader.I.LoadAsset(characterSelectedVoiceRID);
					AssetLoader.I.LoadAsset(characterDuelVoiceRID);
					AssetLoader.I.LoadAsset(oppoComCharVSVoiceRID);
					AssetLoader.I.LoadAsset(oppoComCharDuelVoiceRID);
					var appearsSoundRid = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterAppearChara);
					var vsSoundRid = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterVS);
					var flagSoundRid = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterFlag);
					AssetLoader.I.LoadAsset(appearsSoundRid);
					AssetLoader.I.LoadAsset(vsSoundRid);
					AssetLoader.I.LoadAsset(flagSoundRid);
					break;
				}
				case EventType.Progress:
				{
					// The row one chapter back (Chapter - 1) gives the opponent just faced. At
					// chapter 2 this is chapter 1's opponent, while the next opponent comes from
					// the current row.
					var previousChapterData = DataManager.I.MasterChapterTable.Get(cache.Game.CharacterID, cache.Game.Chapter - 1);
					nextEvent.Setup(masterChapterData.Chapter, cache.Game.CharacterID, previousChapterData.OpponentCharacterID, masterChapterData.OpponentCharacterID);
					// The player's images and voices are keyed by the previous row's CharacterID,
					// and only the next opponent's images and voices are loaded.
					var characterResourceData = DataManager.I.MasterCharacterResource.Get(previousChapterData.CharacterID);
					var previousOpponentCharacterResourceData = DataManager.I.MasterCharacterResource.Get(previousChapterData.OpponentCharacterID);
					var nextOpponentCharacterResourceData = DataManager.I.MasterCharacterResource.Get(masterChapterData.OpponentCharacterID);
					AssetLoader.I.LoadAsset(characterResourceData.ChapterProgressCharacterRID);
					AssetLoader.I.LoadAsset(characterResourceData.ChapterProgressNameRID);
					AssetLoader.I.LoadAsset(characterResourceData.ChapterProgressFlagRID);
					AssetLoader.I.LoadAsset(nextOpponentCharacterResourceData.ChapterProgressCharacterRID);
					AssetLoader.I.LoadAsset(nextOpponentCharacterResourceData.ChapterProgressNameRID);
					AssetLoader.I.LoadAsset(nextOpponentCharacterResourceData.ChapterProgressFlagRID);
					// This voice is looked up from the playing character, so it takes no ID.
					var playingCharaWinVoiceRID = VoiceManager.I.GetPlayingCharacterVsWinVoiceRID();
					var characterSelectedVoiceRID = VoiceManager.I.GetCharaSelectedVoiceRID(characterResourceData.CharacterID);
					var characterDuelVoiceRID = VoiceManager.I.GetCharacterDuelVoiceRID(characterResourceData.CharacterID);
					var nextOppoComCharVSVoiceRID = VoiceManager.I.GetCharacterVsVoiceRID(nextOpponentCharacterResourceData.CharacterID);
					var nextOppoComCharDuelVoiceRID = VoiceManager.I.GetCharacterDuelVoiceRID(nextOpponentCharacterResourceData.CharacterID);
					AssetLoader.I.LoadAsset(playingCharaWinVoiceRID);
					AssetLoader.I.LoadAsset(characterSelectedVoiceRID);
					AssetLoader.I.LoadAsset(characterDuelVoiceRID);
					AssetLoader.I.LoadAsset(nextOppoComCharVSVoiceRID);
					AssetLoader.I.LoadAsset(nextOppoComCharDuelVoiceRID);
					var winVoiceRid = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterWinJingle);
					var appearsSoundRid = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterAppearChara);
					var vsSoundRid = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterVS);
					var flagSoundRid = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterFlag);
					AssetLoader.I.LoadAsset(winVoiceRid);
					AssetLoader.I.LoadAsset(appearsSoundRid);
					AssetLoader.I.LoadAsset(vsSoundRid);
					AssetLoader.I.LoadAsset(flagSoundRid);
					break;
				}
				case EventType.Complete:
				{
					// Completion also reads the previous row for the last opponent, but loads only
					// the player's images, the all-clear voice and the all-clear and flag sounds.
					var previousChapterData = DataManager.I.MasterChapterTable.Get(cache.Game.CharacterID, cache.Game.Chapter - 1);
					completeEvent.Setup(masterChapterData.Chapter, cache.Game.CharacterID, previousChapterData.OpponentCharacterID);
					var characterResourceData = DataManager.I.MasterCharacterResource.Get(previousChapterData.CharacterID);
					var opponentCharacterResourceData = DataManager.I.MasterCharacterResource.Get(previousChapterData.OpponentCharacterID);
					AssetLoader.I.LoadAsset(characterResourceData.ChapterProgressCharacterRID);
					AssetLoader.I.LoadAsset(characterResourceData.ChapterProgressNameRID);
					AssetLoader.I.LoadAsset(characterResourceData.ChapterProgressFlagRID);
					var allGameClearVoiceRID = VoiceManager.I.GetPlayingCharacterAllGameClearVoiceRID();
					AssetLoader.I.LoadAsset(allGameClearVoiceRID);
					var allClearSoundRid = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterAllClearJingle);
					var flagSoundRid = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterFlag);
					AssetLoader.I.LoadAsset(allClearSoundRid);
					AssetLoader.I.LoadAsset(flagSoundRid);
					break;
				}
			}
			// Yielding one frame at a time until the loader is idle keeps the scene from starting
			// before every requested asset is available.
			while (AssetLoader.I.IsLoading)
				yield return null;
		}

		public override void OnStart()
		{
			// Each branch starts one coroutine that ends in GameFlowManager.I.Exec, so the flow
			// advances once per scene run.
			switch (eventType)
			{
				case EventType.FirstChapter:
					StartCoroutine(ProcFirstChapterEvent());
					break;
				case EventType.Progress:
					StartCoroutine(ProcChapterProgressEvent());
					break;
				case EventType.Complete:
					StartCoroutine(ProcChapterCompleteEvent());
					break;
			}
		}

		public override void OnFinish()
		{
			// Selects the single-colour transition for leaving, stops BGM and every voice, then
			// unloads the asset bundles loaded for this scene.
			SceneManager.I.Get<TransitionScene>().ChangeTransition(TransitionScene.TransitionType.SingleColor);
			SoundManager.I.StopBgm();
			SoundManager.I.StopAllVoice();
			AssetLoader.I.UnloadAssetBundle();
		}

		IEnumerator ProcFirstChapterEvent()
		{
			startEvent.Play();
			while (startEvent.IsPlaying)
				yield return null;
			// Only the first chapter also waits for any voice still playing after its animation,
			// so that line ends before the flow moves on; the other two advance as soon as their
			// animation stops.
			while (SoundManager.I.IsPlayingVoice())
				yield return null;
			GameFlowManager.I.Exec();
		}

		IEnumerator ProcChapterProgressEvent()
		{
			nextEvent.Play();
			while (nextEvent.IsPlaying)
				yield return null;
			GameFlowManager.I.Exec();
		}

		IEnumerator ProcChapterCompleteEvent()
		{
			completeEvent.Play();
			while (completeEvent.IsPlaying)
				yield return null;
			GameFlowManager.I.Exec();
		}
	}
}
