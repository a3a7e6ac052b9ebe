/*
 * Plays a card upgrade effect. Play stores two callbacks and shows the object, OnTriggerUpgrade
 * runs onUpgrade, and OnFinishEffect hides the object before running onFinish, so the callback may
 * play it again.
 */
using System;
using Framework;
using Project.Common;
using Project.Db;
using UnityEngine;

namespace Project.App.Common
{
	/// <summary>
	/// ユニットカードの強化エフェクトクラス
	/// </summary>
	public sealed class UnitCardUpgradeEffect : BaseEffect
	{
		private Action onUpgrade = null;
		private Action onFinish = null;

		/// <summary>
		///　再生する
		/// </summary>
		public void Play(Action onUpgrade, Action onFinish)
		{
			this.onUpgrade = onUpgrade;
			this.onFinish = onFinish;
			gameObject.SetActive(true);
		}

		// 強化状態に変更する
		private void OnTriggerUpgrade()
		{
			onUpgrade?.Invoke();
		}

		// アニメーション再生完了時に呼ばれる
		protected override void OnFinishEffect()
		{
			gameObject.SetActive(false);
			onFinish?.Invoke();
		}
	}
}
