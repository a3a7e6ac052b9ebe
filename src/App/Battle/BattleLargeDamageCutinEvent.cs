/*
 * Plays the large-damage cutin for one attacking character. Setup stores the character ID and the
 * BattleBase, and for a positive ID loads the cutin, mono, colored and shadow sprites from the
 * character resource master. Play stops both quakers and starts ProcAnimation. ProcAnimation
 * freezes Time.timeScale and runs the base's large-damage routine. It then fires "isEntry" three
 * times, waiting first for the Left-tagged state, then the Right-tagged state, then a
 * Finish-tagged state, with a realtime pause between steps. Setup must run before Play, because
 * the coroutine calls into ownBase. Callers poll IsPlaying to learn when the sequence is done.
 */
using Framework;
using Project.App.Common;
using Project.Common;
using Project.Component;
using Project.Db;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Project.App.Battle
{
	/// <summary>
	/// バトル時の大ダメージ演出クラス
	/// </summary>
	public sealed class BattleLargeDamageCutinEvent : MonoBehaviour, IEvent
	{
		[SerializeField]
		private Animator animator = default;

		[SerializeField]
		private Image leftCutinImage = default;

		[SerializeField]
		private Image rightCutinImage = default;

		[SerializeField]
		private Image charaAfterMonoImage = default;

		[SerializeField]
		private Image charaAfterImage = default;

		[SerializeField]
		private Image charaAfterShadowImage = default;

		[SerializeField]
		private Quaker leftCutInQuaker = default;

		[SerializeField]
		private Quaker rightCutInQuaker = default;

		/// <summary>
		/// 攻撃側キャラクターID
		/// </summary>
		private int ownCharaId;

		/// <summary>
		/// 攻撃側ベース
		/// </summary>
		private BattleBase ownBase;

		/// <summary>
		/// 入場の間 待ちにかかる時間
		/// </summary>
		[SerializeField]
		private float cutinWaitDuration = 0.8f;

		/// <summary>
		/// 再生しているか
		/// </summary>
		public bool IsPlaying { get; private set; }

		/// <summary>
		/// 演出の削除に必要なオブジェクト
		/// </summary>
		public GameObject RootObject => gameObject;

		/// <summary>
		/// 揺れ幅
		/// </summary>
		[SerializeField]
		private float quakeMagnitude = 1f;

		/// <summary>
		/// 持続時間 
		/// </summary>
		[SerializeField]
		private float quakeDuration = 0.75f;

		/// <summary>
		/// LateUpdate runs after animation has been evaluated, so the quaker offsets written here
		/// take precedence over any local position the animator set this frame.
		/// </summary>
		private void LateUpdate()
		{
			// 画面揺れのため値を代入
			leftCutInQuaker.transform.localPosition = leftCutInQuaker.QuakeVal;
			rightCutInQuaker.transform.localPosition = rightCutInQuaker.QuakeVal;
		}

		/// <summary>
		/// 演出開始処理
		/// </summary>
		public void Play()
		{
			// Both quakers are stopped before the coroutine starts, so a new play does not begin
			// while a shake is still running.
			leftCutInQuaker.Stop();
			rightCutInQuaker.Stop();

			StartCoroutine(ProcAnimation());
		}

		/// <summary>
		/// 基本情報をセット
		/// </summary>
		/// <param name="characterId">CharacterID</param>
		/// <param name="battleBase">BattleBase</param>
		/// <param name="isPlayer">プレイヤーか</param>
		public void Setup(int characterId, BattleBase battleBase, bool isPlayer)
		{
			ownCharaId = characterId;
			ownBase = battleBase;

			// A non-positive ID leaves the sprites untouched, and ProcAnimation then ends right
			// after the black background.
			if (ownCharaId <= 0) return;

			var masterData = DataManager.I.MasterCharacterResource.Get(characterId);
			leftCutinImage.sprite = AssetLoader.I.GetSprite(masterData.BattlePlayerLargeDamageLeftCutinImageRID);
			rightCutinImage.sprite = AssetLoader.I.GetSprite(masterData.BattlePlayerLargeDamageRightCutinImageRID);
			charaAfterMonoImage.sprite = AssetLoader.I.GetSprite(masterData.BattleLargeDamageMonoImageRID);
			charaAfterImage.sprite = AssetLoader.I.GetSprite(masterData.BattleLargeDamageImageRID);
			// The shadow shares the colored afterimage sprite, so this assignment has to come
			// after that one.
			charaAfterShadowImage.sprite = charaAfterImage.sprite;
		}

		private IEnumerator ProcAnimation()
		{
			// BGM以外停止
			Time.timeScale = 0f;

			IsPlaying = true;

			// 黒背景
			yield return StartCoroutine(ownBase.ProcLargeDamageAnime());

			// This repeats Setup's ID check, because without loaded sprites the side cutins cannot
			// be shown.
			if (ownCharaId <= 0)
			{
				IsPlaying = false;
				yield break;
			}

			//　サイドからの入場
			animator.SetTrigger("isEntry");
			// Waits one frame so the animator can act on the trigger before its state is read.
			yield return null;
			while (true)
			{
				var currentAnimState = animator.GetCurrentAnimatorStateInfo(0);
				// Exits once the Left-tagged state has played through at least once, that is, once
				// normalizedTime is 1 or more.
				if (currentAnimState.tagHash == Animator.StringToHash("Left") && 1f <= currentAnimState.normalizedTime)
				{
					break;
				}
				// アニメーション演出中
				yield return null;
			}

			// しばらく待機
			yield return new WaitForSecondsRealtime(cutinWaitDuration);

			// 入場
			animator.SetTrigger("isEntry");
			while (true)
			{
				var currentAnimState = animator.GetCurrentAnimatorStateInfo(0);
				// This is the same completion test as above, applied to the Right-tagged state.
				if (currentAnimState.tagHash == Animator.StringToHash("Right") && 1f <= currentAnimState.normalizedTime)
				{
					break;
				}
				// アニメーション演出中
				yield return null;
			}

			// しばらく待機
			yield return new WaitForSecondsRealtime(cutinWaitDuration);

			// ループへ
			animator.SetTrigger("isEntry");
			while (true)
			{
				int tagHash = animator.GetCurrentAnimatorStateInfo(0).tagHash;
				if (tagHash == Animator.StringToHash("Finish"))
				{
					break;
				}
				// Voiceが再生されていない状態でキー入力があればキャンセル
				else if (tagHash == Animator.StringToHash("Loop") && !SoundManager.I.IsPlayingVoice() && InputManager.I.GetAnyKey())
				{
					// The trigger is set again on every frame that the condition holds, until the
					// animator leaves the Loop state.
					animator.SetTrigger("isOut");
				}
				// アニメーション演出中
				yield return null;
			}

			IsPlaying = false;
		}

		/// <summary>
		/// カットインのSEを鳴らす
		/// </summary>
		private void OnPlayCutInSE()
		{
			var masterData = DataManager.I.MasterSoundSe;
			SoundManager.I.PlayOnShotSe(masterData.Get(MasterSoundSeConst.ROW.BattleLargeCutIn));
		}

		/// <summary>
		/// 壊れるのSEを鳴らす
		/// </summary>
		private void OnPlayBreakSE()
		{
			var masterData = DataManager.I.MasterSoundSe;
			SoundManager.I.PlayOnShotSe(masterData.Get(MasterSoundSeConst.ROW.BattleLargeBreak));
		}

		/// <summary>
		/// ダメージVoice1を再生する
		/// </summary>
		private void OnPlayDamage1Voice()
		{
			// The second argument is a literal 0, while the middle-damage cutin passes the
			// opponent's ID in this position.
			int voiceRID = VoiceManager.I.GetCharacterBattleLargeDamage1VoiceRID(ownCharaId, 0);
			SoundManager.I.PlaySystemVoice(ownCharaId, voiceRID);
		}

		/// <summary>
		/// ダメージVoice2を再生する
		/// </summary>
		private void OnPlayDamage2Voice()
		{
			int voiceRID = VoiceManager.I.GetCharacterBattleLargeDamage2VoiceRID(ownCharaId, 0);
			SoundManager.I.PlaySystemVoice(ownCharaId, voiceRID);
		}

		/// <summary>
		/// ダメージVoice3を再生する
		/// </summary>
		private void OnPlayDamage3Voice()
		{
			int voiceRID = VoiceManager.I.GetCharacterBattleLargeDamage3VoiceRID(ownCharaId, 0);
			SoundManager.I.PlaySystemVoice(ownCharaId, voiceRID);
		}

		/// <summary>
		/// 左カットインのカメラ揺れ再生
		/// </summary>
		private void OnQuakeLeftCutIn()
		{
			// Strength and length come from the serialized quakeMagnitude and quakeDuration, and
			// LateUpdate applies the resulting QuakeVal.
			leftCutInQuaker.Quake(quakeMagnitude, quakeDuration, null);
		}

		/// <summary>
		/// 右カットインのカメラ揺れ再生
		/// </summary>
		private void OnQuakeRightCutIn()
		{
			rightCutInQuaker.Quake(quakeMagnitude, quakeDuration, null);
		}
	}
}
