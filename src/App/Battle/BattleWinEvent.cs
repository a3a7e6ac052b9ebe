/*
 * Plays the victory animation. It fires "isEntry" and immediately plays the win jingle and the win
 * voice. It then waits in the Loop-tagged state for loopDuration of unscaled time before
 * triggering "isOut", and clears IsPlaying once a Finish-tagged state is reached.
 */
using Framework;
using Project.App.Common;
using Project.Common;
using Project.Db;
using System.Collections;
using UnityEngine;

namespace Project.App.Battle
{
	/// <summary>
	/// バトル終了時の勝利演出クラス
	/// </summary>
	public sealed class BattleWinEvent : MonoBehaviour, IEvent
	{
		[SerializeField]
		private Animator animator = default;

		/// <summary>
		/// 演出ループの長さ
		/// </summary>
		[SerializeField]
		private float loopDuration = 1f;

		/// <summary>
		/// 再生しているか
		/// </summary>
		public bool IsPlaying { get; private set; }

		/// <summary>
		/// 演出の削除に必要なオブジェクト
		/// </summary>
		public GameObject RootObject => gameObject;

		/// <summary>
		/// 演出再生
		/// </summary>
		public void Play()
		{
			StartCoroutine(ProcAnimation());
		}

		private IEnumerator ProcAnimation()
		{
			IsPlaying = true;

			float elapsed = 0f;
			animator.SetTrigger("isEntry");

			// The voice is played under the cached game character ID, while the voice RID is
			// looked up from the CharacterID in the battle table row for the cached local
			// BattleID.
			var cache = DataManager.I.Cache;
			// SE再生
			SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleWinJingle));
			// Voice再生
			SoundManager.I.PlaySystemVoice(cache.Game.CharacterID,
				VoiceManager.I.GetPlayingCharacterBattleWinVoiceRID(DataManager.I.MasterBattleTable.Get(cache.Local.BattleID).CharacterID));

			// This frame skip comes after the sounds, so audio starts on the same frame as the
			// trigger.
			yield return null;

			while (true)
			{
				int tagHash = animator.GetCurrentAnimatorStateInfo(0).tagHash;
				if (tagHash == Animator.StringToHash("Finish"))
				{
					break;
				}
				else if (tagHash == Animator.StringToHash("Loop"))
				{
					// Only time spent in the Loop-tagged state counts; with the default of 1,
					// "isOut" fires after one real second.
					elapsed += Time.unscaledDeltaTime;
					if (loopDuration <= elapsed)
					{
						animator.SetTrigger("isOut");
					}
				}

				// アニメーション演出中
				yield return null;
			}

			IsPlaying = false;
		}

	}
}
