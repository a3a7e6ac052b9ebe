/*
 * Plays the battle-start animation and the duel voices. Setup stores the player and enemy
 * character IDs. ProcAnimation fires "isEntry", counts unscaled time spent in the Loop-tagged
 * state, triggers "isOut" once loopDuration is reached, and clears IsPlaying at a Finish-tagged
 * state. OnPlayStartSE and OnPlayDuelVoice read the stored data.
 */
using Framework;
using Project.App.Common;
using Project.Common;
using UnityEngine;

namespace Project.App.Battle
{
	/// <summary>
	/// バトル開始時の演出クラス
	/// </summary>
	public sealed class BattleStartEvent : MonoBehaviour, IEvent
	{
		[SerializeField]
		private Animator animator = default;

		/// <summary>
		/// 演出ループの長さ
		/// </summary>
		[SerializeField]
		private float loopDuration = 1f;

		/// <summary>
		/// プレイヤー側のキャラクターID
		/// </summary>
		private int playerCharaId;

		/// <summary>
		/// 相手側のキャラクターID
		/// </summary>
		private int enemyCharaId;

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

		/// <summary>
		/// 基本情報のセット
		/// </summary>
		/// <param name="playerCharaId">PlayerキャラクターID</param>
		/// <param name="enemyCharaId">EnemyキャラクターID</param>
		public void Setup(int playerCharaId, int enemyCharaId)
		{
			// These IDs are only read by OnPlayDuelVoice, so Setup should be called before that
			// voice plays.
			this.playerCharaId = playerCharaId;
			this.enemyCharaId = enemyCharaId;
		}

		private System.Collections.IEnumerator ProcAnimation()
		{
			IsPlaying = true;

			float elapsed = 0f;
			animator.SetTrigger("isEntry");
			// One frame passes so the animator applies "isEntry" before the state is polled.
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
					// Unscaled time is used here, so the loop still ends if Time.timeScale has
					// been set to 0.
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

		/// <summary>
		/// スタートのSEを鳴らす
		/// </summary>
		private void OnPlayStartSE()
		{
			var masterData = DataManager.I.MasterSoundSe;
			SoundManager.I.PlayOnShotSe(masterData.Get(Db.MasterSoundSeConst.ROW.BattleStart));
		}

		/// <summary>
		/// スタート時に双方のデュエルVoiceを再生する
		/// </summary>
		private void OnPlayDuelVoice()
		{
			int voiceRID = VoiceManager.I.GetCharacterDuelVoiceRID(playerCharaId);
			SoundManager.I.PlaySystemVoice(playerCharaId, voiceRID);

			// The enemy voice is skipped for a non-positive ID, while the player voice is played
			// without any such check.
			if (enemyCharaId <= 0) return;

			voiceRID = VoiceManager.I.GetCharacterDuelVoiceRID(enemyCharaId);
			SoundManager.I.PlaySystemVoice(enemyCharaId, voiceRID);
		}
	}
}
