/*
 * Shows a card's vanish effect: Play sets the card image's sprite, stores onFinish and shows the
 * object, and OnFinishEffect runs onFinish, leaving the object active.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Project.App.Common
{

	/// <summary>
	/// ユニットカードの消失エフェクトクラス
	/// </summary>
	public class UnitCardDeleteEffect : BaseEffect
	{
		[SerializeField] private Image cardImage = null;

		private Action onFinish = null;

		/// <summary>
		///　再生する
		/// </summary>
		public void Play(Sprite sprite, Action onFinish)
		{
			cardImage.sprite = sprite;
			this.onFinish = onFinish;
			gameObject.SetActive(true);
		}

		// アニメーション再生完了時に呼ばれる
		protected override void OnFinishEffect()
		{
			onFinish?.Invoke();
		}
	}
}
