/*
 * Plays a level-up animation. Play stores two callbacks, shows the object and fires the IsEntry
 * trigger. OnTriggerLevelUp then runs onLevelUp partway through, and OnFinishEffect hides the
 * object and runs onFinish.
 */
using System;
using Framework;
using Project.Common;
using Project.Db;
using UnityEngine;

namespace Project.App.Common
{

	/// <summary>
	/// キャラクターのレベルアップエフェクトクラス
	/// </summary>
	public sealed class CharacterLevelUpEffect : BaseEffect
	{
		[SerializeField] private Animator animator = null;

		private Action onLevelUp = null;
		private Action onFinish = null;

		/// <summary>
		///　再生する
		/// </summary>
		public void Play(Action onLevelUp, Action onFinish)
		{
			this.onLevelUp = onLevelUp;
			this.onFinish = onFinish;
			gameObject.SetActive(true);
			animator.SetTrigger("IsEntry");
		}

		// レベルアップした
		private void OnTriggerLevelUp()
		{
			onLevelUp?.Invoke();
		}

		// アニメーション再生完了時に呼ばれる
		protected override void OnFinishEffect()
		{
			// Hiding first lets onFinish call Play again and show the object anew.
			gameObject.SetActive(false);
			onFinish?.Invoke();
		}

		private void OnPlayLevelUpSE() {
			SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PrincessLevelUp));
		}
	}
}
