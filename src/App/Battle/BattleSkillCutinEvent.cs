/*
 * Plays the skill cutin for a character. Setup loads the cutin sprite, looks up the character's
 * SkillID in the character master, and attaches that skill's name and description texts.
 * SetPlayTurnVoice selects which voice OnPlaySkillVoice plays. Play's coroutine freezes
 * Time.timeScale, triggers "isEntry" and waits until a Finish-tagged state is reached. Unlike the
 * damage cutins, there is no background routine and no check on the character ID.
 */
using Framework;
using Project.App.Common;
using Project.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Project.App.Battle
{
	/// <summary>
	/// バトル時のスキル演出クラス
	/// </summary>
	public sealed class BattleSkillCutinEvent : MonoBehaviour, IEvent
	{
		[SerializeField]
		private Animator animator = default;

		[SerializeField]
		private Image cutinImage = default;

		[SerializeField]
		private Text skillNameText = default;

		[SerializeField]
		private Text descriptText = default;

		/// <summary>
		/// 攻撃側キャラクターID
		/// </summary>
		private int ownCharaId;

		/// <summary>
		/// 防御側キャラクターID
		/// </summary>
		private int opponentCharaId;

		/// <summary>
		/// プレイヤー側のスキルか
		/// </summary>
		private bool isPlayer;

		/// <summary>
		/// ターンVoiceを再生するか
		/// </summary>
		private bool isPlayTurnVoice;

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
		/// <param name="isPlayer">プレイヤー側のスキルか</param>
		public void Setup(int ownCharaId, int opponentCharaId, bool isPlayer)
		{
			this.ownCharaId = ownCharaId;
			this.opponentCharaId = opponentCharaId;
			this.isPlayer = isPlayer;

			// This file has no positive-ID guard like the one in the damage cutins, so the master
			// lookups run for any ID passed in.
			var masterResourceData = DataManager.I.MasterCharacterResource.Get(ownCharaId);
			cutinImage.sprite = AssetLoader.I.GetSprite(masterResourceData.BattleSkillCutinImageRID);

			var masterData = DataManager.I.MasterCharacter.Get(ownCharaId);
			// The skill that is shown is derived from the character, not passed in by the caller.
			var skillData = DataManager.I.MasterSkill.Get(masterData.SkillID);
			TextManager.I.AttachText(skillNameText, skillData.NameTextID, TextManager.FontType.Common);
			TextManager.I.AttachText(descriptText, skillData.DescriptTextID, TextManager.FontType.Common);
		}

		/// <summary>
		/// 再生するVoiceを変える
		/// </summary>
		public void SetPlayTurnVoice(bool isPlayTurnVoice)
		{
			// The flag is read only when OnPlaySkillVoice runs, so it must be set before the
			// animation reaches that point.
			this.isPlayTurnVoice = isPlayTurnVoice;
		}

		private System.Collections.IEnumerator ProcAnimation()
		{
			// BGM以外停止
			Time.timeScale = 0f;

			IsPlaying = true;

			animator.SetTrigger("isEntry");
			// Waits one frame so the animator registers the trigger before its state is polled.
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
		/// カットインのSEを鳴らす
		/// </summary>
		private void OnPlayCutInSE()
		{
			var masterData = DataManager.I.MasterSoundSe;
			SoundManager.I.PlayOnShotSe(masterData.Get(Db.MasterSoundSeConst.ROW.BattleSkillCutIn));
		}

		/// <summary>
		/// スキル実行VoiceRIDを再生する
		/// </summary>
		private void OnPlaySkillVoice()
		{
			// 再生場所によって読み込みRIDを分ける
			if (isPlayTurnVoice)
			{
				// The turn voice is looked up from the attacker's ID alone.
				int voiceRID = VoiceManager.I.GetCharacterTurnVoiceRID(ownCharaId);
				SoundManager.I.PlaySystemVoice(ownCharaId, voiceRID);
			}
			else
			{
				// The use-skill voice lookup also takes the opponent's ID.
				int voiceRID = VoiceManager.I.GetCharacterBattleUseSkillVoiceRID(ownCharaId, opponentCharaId);
				SoundManager.I.PlaySystemVoice(ownCharaId, voiceRID);
			}
		}
	}
}
