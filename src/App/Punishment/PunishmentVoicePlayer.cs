/*
 * Chooses and plays character voice lines for a punishment session. SetPunishmentVoiceIDs resets
 * the session; StartPanishmentVoice sets the active flag that gates the idle loop, the reaction
 * lines and the slime line, and FinishPunishmentVoice clears it. Resource ids come from
 * VoiceManager using either the character and enemy ids or the punishment voice id with the
 * current step, and every line plays through SoundManager under the character voice id. A count of
 * idle cycles since the last interaction decides between sigh and idle lines.
 */
using System.Collections;
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;
namespace Project.App.Punishment {
	public sealed class PunishmentVoicePlayer {

		private int characterVoiceID      = 0;
		private int enemyCharacterVoiceID = 0;
		
		private int charaPunishmentVoiceId = 0;
		private bool isPunishment          = false;
		private int punishmentVoiceStep    = 0;

		/// <summary>
		/// Counts idle-loop cycles since the last tap, reaction, slime line or idle line, each of
		/// which resets it to 0.
		/// </summary>
		private int playPunishmentIdleVoiceCount = 0;



		public void SetPunishmentStep(int step){
			// Keeps the step within 0 to 2; e.g. 5 becomes 2 and -1 becomes 0.
			punishmentVoiceStep = Mathf.Clamp(step,0,2);
		}

		public void SetPunishmentVoiceIDs(int charaId, int enemyId, int punishmentVoiceId) {
			this.characterVoiceID      = charaId;
			this.enemyCharacterVoiceID = enemyId;
			this.charaPunishmentVoiceId= punishmentVoiceId;
			// Also resets the active flag, step and idle counter, so each session starts from a
			// clean state.
			this.isPunishment          = false;
			this.punishmentVoiceStep   = 0;
			this.playPunishmentIdleVoiceCount = 0;
		}

		public void StartPanishmentVoice() {
			isPunishment = true;

			//調教開始のセリフ
			var voiceRID = SingletonMonoBehaviour<VoiceManager>.I.GetCharacterPunishmentStartVoiceRID(characterVoiceID , enemyCharacterVoiceID);
			SingletonMonoBehaviour<SoundManager>.I.PlaySystemVoice(characterVoiceID , voiceRID);
		}

		public void FinishPunishmentVoice() {
			isPunishment = false;

			//調教終了のセリフ
			var voiceRID = SingletonMonoBehaviour<VoiceManager>.I.GetCharacterPunishmentFinishVoiceRID(characterVoiceID , enemyCharacterVoiceID);
			SingletonMonoBehaviour<SoundManager>.I.PlaySystemVoice(characterVoiceID , voiceRID);
		}



		// 調教開始後のIDLEなどだけのセリフを再生
		public IEnumerator PlayPunishmentIdleVoiceUpdate() {
			// The caller must run this as a coroutine; it waits for StartPanishmentVoice, then one
			// more frame, before looping.
			while(!isPunishment)
				yield return null;

			yield return null;

			while(true){

				// Each cycle waits for the current voice to end plus 0.5 seconds, then exits if
				// the session finished meanwhile.
				while( SingletonMonoBehaviour<SoundManager>.I.IsPlayingVoice() )
					yield return null;

				yield return new WaitForSeconds(0.5f);

				if(!isPunishment)
					break;

				// The first five cycles after a reset play sighs and the sixth plays an idle line,
				// which resets the counter, so with no taps the pattern is five sighs then one
				// idle line.
				++playPunishmentIdleVoiceCount;

				//タップなどがなくある程度の時間がたったらIDLEのセリフに変更する
				if(playPunishmentIdleVoiceCount > 5)
					PlayPunishmentIdleVoice();
				else
					PlayPunishmentSighVoice();
			}
		}



		// ため息
		public void PlayPunishmentSighVoice(){
			// Skips rather than interrupting when a voice is already playing.
			if(SingletonMonoBehaviour<SoundManager>.I.IsPlayingVoice())
				return;

			var voiceRID = SingletonMonoBehaviour<VoiceManager>.I.GetCharacterPunishmentSighVoiceRID(charaPunishmentVoiceId , punishmentVoiceStep);
			SingletonMonoBehaviour<SoundManager>.I.PlaySystemVoice(characterVoiceID , voiceRID);
		}

		// はげましIDLEっぽいだけ
		public void PlayPunishmentIdleVoice() {
			if(SingletonMonoBehaviour<SoundManager>.I.IsPlayingVoice())
				return;
			var voiceRID = SingletonMonoBehaviour<VoiceManager>.I.GetCharacterPunishmentIdleVoiceRID(charaPunishmentVoiceId , punishmentVoiceStep);
			SingletonMonoBehaviour<SoundManager>.I.PlaySystemVoice(characterVoiceID , voiceRID);

			playPunishmentIdleVoiceCount = 0;
		}

		// 触手を使ったとき
		public void PlayPunishmenUseSlimeVoice(){
			// Ignored outside an active session.
			if(!isPunishment)
				return;
			var voiceRID = SingletonMonoBehaviour<VoiceManager>.I.GetCharacterPunishmentUseSlimeVoiceRID(characterVoiceID , enemyCharacterVoiceID);
			SingletonMonoBehaviour<SoundManager>.I.PlaySystemVoice(characterVoiceID , voiceRID);

			playPunishmentIdleVoiceCount = 0;
		}

		// 普通のおさわり（クリック）
		public void PlayPunishmentFreeTapVoice() {
			// Unlike the other lines this ignores the step and the active flag, and picks one of
			// three variants, 0 to 2, at random.
			var voiceRID = SingletonMonoBehaviour<VoiceManager>.I.GetCharacterPunishmentFreeTapVoiceRID(charaPunishmentVoiceId , UnityEngine.Random.Range(0,3));
			SingletonMonoBehaviour<SoundManager>.I.PlaySystemVoice(characterVoiceID , voiceRID);

			playPunishmentIdleVoiceCount = 0;
		}


		/// <summary>
		/// The idle counter is reset even when no line plays, whether because the session is
		/// inactive or the reaction type is none of the three listed.
		/// </summary>
		public void PlayReactionVoice(PunishmentReactionScriptData.ReactionType reactionType) {

			switch(reactionType) {
				case PunishmentReactionScriptData.ReactionType.VeryLike: PlayPunishmentVeryLikeVoice(); break;
				case PunishmentReactionScriptData.ReactionType.Like:     PlayPunishmentLikeVoice();     break;
				case PunishmentReactionScriptData.ReactionType.Dislike:  PlayPunishmentDisLikeVoice();  break;
			}

			playPunishmentIdleVoiceCount = 0;
		}

		
		// とても良い反応
		private void PlayPunishmentVeryLikeVoice() {
			if(!isPunishment)
				return;
			var voiceRID = SingletonMonoBehaviour<VoiceManager>.I.GetCharacterPunishmentVeryLikeVoiceRID(charaPunishmentVoiceId , punishmentVoiceStep);
			SingletonMonoBehaviour<SoundManager>.I.PlaySystemVoice(characterVoiceID , voiceRID);
		}
		// 良い反応
		private void PlayPunishmentLikeVoice() {
			if(!isPunishment)
				return;
			var voiceRID = SingletonMonoBehaviour<VoiceManager>.I.GetCharacterPunishmentLikeVoiceRID(charaPunishmentVoiceId , punishmentVoiceStep);
			SingletonMonoBehaviour<SoundManager>.I.PlaySystemVoice(characterVoiceID , voiceRID);
		}
		// 嫌がる反応
		private void PlayPunishmentDisLikeVoice() {
			if(!isPunishment)
				return;
			var voiceRID = SingletonMonoBehaviour<VoiceManager>.I.GetCharacterPunishmentDisLikeVoiceRID(charaPunishmentVoiceId , punishmentVoiceStep);
			SingletonMonoBehaviour<SoundManager>.I.PlaySystemVoice(characterVoiceID , voiceRID);
		}



	} // class PunishmentVoicePlayer
} // namespace Project.App.Punishment
