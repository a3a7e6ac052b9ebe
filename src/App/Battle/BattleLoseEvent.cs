/*
 * Plays the defeat animation. ProcAnimation fires "isEntry", waits a frame, then polls layer 0
 * every frame. Time spent in the Loop-tagged state is summed, and once it reaches loopDuration
 * "isOut" is triggered. A Finish-tagged state ends the loop and clears IsPlaying.
 */
using Project.App.Common;
using System.Collections;
using UnityEngine;

namespace Project.App.Battle
{
	/// <summary>
	/// バトル終了時の敗北演出クラス
	/// </summary>
	public sealed class BattleLoseEvent : MonoBehaviour, IEvent
	{
		[SerializeField]
		private Animator animator = default;

		/// <summary>
		/// 演出ループの長さ
		/// </summary>
		[SerializeField]
		private float loopDuration = 1f;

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

		private IEnumerator ProcAnimation()
		{
			IsPlaying = true;

			float elapsed = 0f;
			animator.SetTrigger("isEntry");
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
					// Unscaled time keeps counting even when Time.timeScale is 0; with
					// loopDuration 1, the exit is requested after about one real second in Loop.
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
	}
}
