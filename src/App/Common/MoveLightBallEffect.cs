/*
 * Moves a light ball from a start point to a target Transform along a curve, then bursts it. Play
 * stores callbacks and targets, shows the object, fires IsEntry and starts ProcMoveToTarget, which
 * fires IsBurst at the end. OnTriggerBurst runs onBurst, and OnFinishEffect hides the object and
 * runs onFinish.
 */
using System;
using System.Collections;
using Framework;
using Project.Common;
using Project.Db;
using UnityEngine;

namespace Project.App.Common
{

	/// <summary>
	/// 光の玉が指定した座標まで移動するエフェクトクラス
	/// </summary>
	public sealed class MoveLightBallEffect : BaseEffect
	{
		[SerializeField] private Animator animator = null;
		[SerializeField] private float    moveDuration = 0.5f;

		private Action onBurst = null;
		private Action onFinish = null;

		private Transform target = null;
		private Transform half = null;

		/// <summary>
		///　再生する
		/// </summary>
		public void Play(Vector3 start, Transform target, Transform half, Action onBurst, Action onFinish)
		{
			this.onBurst = onBurst;
			this.onFinish = onFinish;
			this.target = target;
			this.half = half;
			transform.position = start;
			gameObject.SetActive(true);
			animator.SetTrigger("IsEntry");

			StartCoroutine(ProcMoveToTarget());
		}

		// 爆発させる
		private void OnTriggerBurst()
		{
			onBurst?.Invoke();
		}

		// アニメーション再生完了時に呼ばれる
		protected override void OnFinishEffect()
		{
			gameObject.SetActive(false);
			onFinish?.Invoke();
		}

		// 指定の場所まで動かす
		private IEnumerator ProcMoveToTarget()
		{
			float elapsed = 0.0f;
			Vector3 start = transform.position;
			Vector3 half  = start;
			Vector3 targetPos = target.position;
			half        = targetPos - start * 0.5f + start;
			// The curve's control point takes its x from the half Transform, read once when the
			// move starts.
			half.x      = this.half.position.x;

			SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleOverrideStart));

			// targetまで移動
			while (elapsed < moveDuration)
			{
				elapsed += Time.deltaTime;
				float rate = elapsed / moveDuration;
				transform.position = Lerp(start, half, targetPos, rate);
				yield return null;
			}
			// The last frame's elapsed can overshoot moveDuration, so this snap pins the exact
			// end. A moveDuration of 0 or less skips the loop and jumps straight here.
			transform.position = targetPos;
			animator.SetTrigger("IsBurst");
		}

		// 3点の座標からLerpを3回呼んだ結果の座標を割り出す
		private Vector3 Lerp(Vector3 start, Vector3 half, Vector3 end, float rate)
		{
			// Nesting three Lerps gives a quadratic Bezier point; at rate 0.5 it is 0.25 start +
			// 0.5 half + 0.25 end.
			Vector3 first  = Vector3.Lerp(start, half, rate);
			Vector3 second = Vector3.Lerp(half, end, rate);
			return Vector3.Lerp(first, second, rate);
		}
	}
}
