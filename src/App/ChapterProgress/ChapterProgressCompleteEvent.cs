/*
 * Plays the chapter-complete sequence on the chapter-progress world map. Setup must run first: it
 * stores the chapter and both character IDs, slides the map in from the right, paints the
 * countries with the previous chapter's progress and tints both backgrounds. Play then loads the
 * player character and flag art and starts a coroutine that plants the flag and repaints the map
 * with this chapter's progress. The coroutine then brings in the player character and this
 * object's own animation, plays a clear voice, and lowers IsPlaying once the voice has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;

namespace Project.App.ChapterProgress
{
	/// <summary>
	/// ストーリー進行度のキャラチャプター完了イベント
	/// </summary>
	public sealed class ChapterProgressCompleteEvent : MonoBehaviour, App.Common.IEvent
	{
		/// <summary>
		/// Seconds to hold after the map is repainted, before the clear jingle plays.
		/// </summary>
		[SerializeField]
		private float flagWaitDuration = 0.8f;
		/// <summary>
		/// Minimum seconds after the clear voice starts, before the loop begins waiting for the
		/// voice to stop.
		/// </summary>
		[SerializeField]
		private float finishWaitDuration = 1.0f;
		[SerializeField]
		private Bg bg;
		[SerializeField]
		private Flag flag;
		[SerializeField]
		private CharacterBlock playerCharaBlock;
		[SerializeField]
		private Character playerCharacter;
		[SerializeField]
		private WorldMap map;
		[SerializeField]
		private Animator animator;

		/// <summary>
		/// 再生中フラグ
		/// </summary>
		public bool IsPlaying { get; private set; }
		/// <summary>
		/// ルートオブジェクト
		/// </summary>
		public GameObject RootObject { get { return this.gameObject; } }

		private int chapter;
		private int playerCharaId;
		private int enemyCharaId;

		/// <summary>
		/// セットアップ
		/// </summary>
		public void Setup(int chapter, int playerCharaId, int enemyCharaId)
		{
			this.chapter = chapter;
			this.playerCharaId = playerCharaId;
			this.enemyCharaId = enemyCharaId;

			this.map.Enter(true);
			// Reads the row for chapter minus one, so for chapter 3 the map starts as chapter 2
			// left it; ProcEvent later applies the chapter 3 row.
			var progressData = SingletonMonoBehaviour<DataManager>.I.MasterChapterProgress.Get(playerCharaId, chapter - 1);
			for (int i = 0; i < progressData.CountoryList.Length; i++)
			{
				this.map.UpdateCountryColor(i, progressData.CountoryList[i]);
			}
			this.bg.ApplyPlayerCharacterID(playerCharaId);
			this.bg.ApplyEnemyCharacterID(enemyCharaId);
		}

		/// <summary>
		/// 演出開始
		/// </summary>
		public void Play()
		{
			this.IsPlaying = true;

			this.playerCharacter.ApplyCharacterID(this.playerCharaId);
			this.flag.ApplyCharacterID(this.playerCharaId);

			StartCoroutine(ProcEvent());
		}

		private IEnumerator ProcEvent()
		{
			var progressData = SingletonMonoBehaviour<DataManager>.I.MasterChapterProgress.Get(this.playerCharaId, this.chapter);

			// The flag is parented to the enemy's flag point without keeping its world position,
			// so it takes its local offset under that point.
			this.flag.transform.SetParent(this.map.GetFlagPoint(this.enemyCharaId), false);
			this.flag.Enter();

			SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterFlag));
			// Waits until the flag's In-tagged entry state has played to its end.
			while (!this.flag.IsIdle)
			{
				yield return null;
			}

			for (int i = 0; i < progressData.CountoryList.Length; i++)
			{
				this.map.UpdateCountryColor(i, progressData.CountoryList[i]);
			}

			yield return new WaitForSeconds(flagWaitDuration);

			SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterAllClearJingle));

			this.playerCharacter.ChangeFace(CharacterPrefab.FaceType.Joy);
			this.playerCharacter.Enter();

			while (!this.playerCharacter.IsIdle)
			{
				yield return null;
			}

			this.animator.SetTrigger("IsEntry");
			// Polls every frame until this object's base-layer animator reaches a state tagged
			// Loop.
			while (true)
			{
				var stateInfo = this.animator.GetCurrentAnimatorStateInfo(0);

				if (stateInfo.tagHash == Animator.StringToHash("Loop"))
				{
					break;
				}

				yield return null;
			}

			SingletonMonoBehaviour<SoundManager>.I.PlaySystemVoice(this.playerCharaId, SingletonMonoBehaviour<VoiceManager>.I.GetPlayingCharacterAllGameClearVoiceRID());
			// The fixed wait runs first; only after it does the loop below wait for the voice to
			// stop.
			yield return new WaitForSeconds(finishWaitDuration);

			while (SingletonMonoBehaviour<SoundManager>.I.IsPlayingVoice())
			{
				yield return null;
			}

			this.IsPlaying = false;
		}
	}
}
