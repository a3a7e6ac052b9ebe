/*
 * Plays the middle-damage cutin. Setup stores the attacker and opponent IDs and the BattleBase,
 * and for a positive attacker ID picks left or right sprites according to isPlayer. ProcAnimation
 * freezes Time.timeScale and waits for the base's middle-damage routine. It then triggers
 * "isEntry" and polls until a Finish-tagged state is reached, then clears IsPlaying. The opponent
 * ID is used only for the damage voice lookup.
 */
using Framework;
using Project.App.Common;
using Project.Common;
using Project.Db;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Project.App.Battle
{
	/// <summary>
	/// バトル時の中ダメージ演出クラス
	/// </summary>
	public sealed class BattleMiddleDamageCutinEvent : MonoBehaviour, IEvent
	{
		[SerializeField]
		private Animator animator = default;

		[SerializeField]
		private Image charaAfterMonoImage = default;

		[SerializeField]
		private Image charaAfterImage = default;

		[SerializeField]
		private Image charaAfterShadowImage = default;

		/// <summary>
		/// 攻撃側キャラクターID
		/// </summary>
		private int ownCharaId;

		/// <summary>
		/// 相手側キャラクターID
		/// </summary>
		private int opponentCharaId;

		/// <summary>
		/// 攻撃側ベース
		/// </summary>
		private BattleBase ownBase;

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
		/// 基本情報をセット
		/// </summary>
		/// <param name="ownCharaId">CharacterID</param>
		/// <param name="opponentCharaId">相手CharacterID</param>
		/// <param name="battleBase">BattleBase</param>
		/// <param name="isPlayer">プレイヤーか</param>
		public void Setup(int ownCharaId, int opponentCharaId, BattleBase battleBase, bool isPlayer)
		{
			this.ownCharaId = ownCharaId;
			this.opponentCharaId = opponentCharaId;
			ownBase = battleBase;

			if (ownCharaId <= 0) return;

			var masterData = DataManager.I.MasterCharacterResource.Get(ownCharaId);

			// When isPlayer is true the Left image IDs are used, otherwise the Right ones; the
			// mono and colored images always come from the same side.
			charaAfterMonoImage.sprite = AssetLoader.I.GetSprite(isPlayer ? masterData.BattleDamageMonoLeftImageRID : masterData.BattleDamageMonoRightImageRID);
			charaAfterImage.sprite = AssetLoader.I.GetSprite(isPlayer ? masterData.BattleMiddleDamageLeftImageRID : masterData.BattleMiddleDamageRightImageRID);

			// The shadow mirrors the colored image, so it must be set after that image.
			charaAfterShadowImage.sprite = charaAfterImage.sprite;
		}

		private IEnumerator ProcAnimation()
		{
			// BGM以外停止
			Time.timeScale = 0f;

			IsPlaying = true;

			// 黒背景
			yield return StartCoroutine(ownBase.ProcMiddleDamageAnime());

			// A non-positive attacker ID ends the event after the black background, since Setup
			// loaded no sprites.
			if (ownCharaId <= 0)
			{
				IsPlaying = false;
				yield break;
			}

			animator.SetTrigger("isEntry");
			// Skips a frame so the "isEntry" trigger takes effect before the tag is checked.
			yield return null;
			while (true)
			{
				int tagHash = animator.GetCurrentAnimatorStateInfo(0).tagHash;
				if (tagHash == Animator.StringToHash("Finish"))
				{
					break;
				}
				// アニメーション演出中
				yield return null;
			}

			IsPlaying = false;
		}

		/// <summary>
		/// 壊れるのSEを鳴らす
		/// </summary>
		private void OnPlayBreakSE()
		{
			var masterData = DataManager.I.MasterSoundSe;
			SoundManager.I.PlayOnShotSe(masterData.Get(MasterSoundSeConst.ROW.BattleMiddleBreak));
		}

		/// <summary>
		/// ダメージVoiceを再生する
		/// </summary>
		private void OnPlayDamageVoice()
		{
			// The opponent ID stored by Setup is passed to the lookup along with the attacker's
			// own ID.
			int voiceRID = VoiceManager.I.GetCharacterBattleMiddleDamageVoiceRID(ownCharaId, opponentCharaId);
			SoundManager.I.PlaySystemVoice(ownCharaId, voiceRID);
		}
	}
}
