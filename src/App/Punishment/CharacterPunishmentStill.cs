/*
 * Plays a character still's animations through one Animator. Facial, breath, emblem and lip states
 * sit on fixed layer indices, the body motion is played without a layer, and slime is a blend
 * float. SetGamePhase writes the phase into four blend floats. PlayWait, PlayReaction and
 * PlayFinish jump several layers to named states at once, while ChangeLip, SetEnabledSlime and
 * BlackOutBg each change one detail.
 */
using UnityEngine;

using Project.App.Common;
using Project.Common;
using Project.Db;
using Project.Data;

namespace Project.App.Punishment
{
	/// <summary>
	/// プニッシュメント キャラクターのElement
	/// </summary>
	public sealed class CharacterPunishmentStill : MonoBehaviour
	{
		// レイヤーインデックス
		private const int FacialLayer = 2;
		private const int BreathLayer = 3;
		private const int EmblemLayer = 4;
		private const int SlimeLayer = 5;
		private const int LipLayer = 6;

		// プロパティ
		/// <summary>パニッシュメント音声プレイヤー</summary>
		public PunishmentVoicePlayer PunishmentVoicePlayer { get; private set; } = new PunishmentVoicePlayer();

		// アタッチ
		[SerializeField] Animator animator = null;
		[SerializeField] SpriteRenderer bgSprite = null;

		// メソッド
		private void Awake()
		{
			// Keeps the current states and parameter values, such as the phase floats, when the
			// object is disabled, so re-enabling it does not reset them.
			animator.keepAnimatorControllerStateOnDisable = true;
		}

		public void SetGamePhase(int phase)
		{
			animator.SetFloat("WaitMotionBlend", phase);
			animator.SetFloat("WaitFacialType", phase);
			animator.SetFloat("WaitBreathType", phase);
			animator.SetFloat("EmblemBlend", phase);
		}

		public void PlayWait()
		{
			animator.Play("wait_facial", FacialLayer);
			animator.Play("wait_breath", BreathLayer);
			animator.Play("emblem", EmblemLayer);
		}

		public void PlayReaction(PunishmentReactionScriptData.ReactionType reactionType, int motionType)
		{
			animator.SetFloat("ReactionFacialType",(int)reactionType);
			animator.SetFloat("ReactionBreathType",(int)reactionType);
			animator.Play("reaction_facial", FacialLayer);
			animator.Play("reaction_breath", BreathLayer);

			string clipName = "reaction_motion_";
			switch (motionType)
			{
				case 1: clipName += "a_"; break;
				case 2: clipName += "b_"; break;
			}
			// The motion state name is built from motionType and the reaction value minus one,
			// padded to two digits: motionType 1 with reaction value 3 gives
			// "reaction_motion_a_02", and any motionType other than 1 or 2 gives
			// "reaction_motion_02".
			clipName += ((int)reactionType - 1).ToString("D2");
			// No layer index is passed, so the state is looked up by name using Unity's default
			// layer argument.
			animator.Play(clipName);
		}

		public void PlayFinish()
		{
			animator.Play("finish_facial", FacialLayer);
			animator.Play("finish_emblem", EmblemLayer);
			animator.Play("finish_breath", BreathLayer);
			animator.Play("finish_motion");
		}

		public void ChangeLip(int id)
		{
			// Ids other than 1 and 2 fall back to the "default" lip state.
			string stateName = "default";
			switch (id)
			{
				case 1: stateName = "lip_sync"; break;
				case 2: stateName = "lip_close"; break;
			}
			animator.Play(stateName, LipLayer);
		}

		public void SetEnabledSlime(bool isEnabled)
		{
			animator.SetFloat("SlimeBlend", isEnabled ? 1 : 0);
		}

		public void BlackOutBg(bool isBlackOut)
		{
			if (bgSprite == null) { return; }
			bgSprite.color = isBlackOut ? Color.gray : Color.white;
		}
	}
}
