/*
 * Pulls the battle camera from its zoomed-in start to the full view. After initWaitDuration, each
 * frame moves the orthographic size from ZoomInSize toward ZoomOutSize and the look target from
 * InitCameraLookTarget toward the origin, both by elapsed/zoomDuration. It then waits
 * finishWaitDuration and clears IsPlaying.
 */
using Project.App.Common;
using System.Collections;
using UnityEngine;

namespace Project.App.Battle
{
	/// <summary>
	/// バトル開始時のカメラ演出クラス
	/// </summary>
	public sealed class BattleStartCameraEvent : MonoBehaviour, IEvent
	{
		[SerializeField]
		private CameraController cameraController = default;

		/// <summary>
		/// 演出開始までにかかる時間
		/// </summary>
		[SerializeField]
		private float initWaitDuration = 0.25f;

		/// <summary>
		/// ズーム時間
		/// </summary>
		[SerializeField]
		private float zoomDuration = 0.75f;

		/// <summary>
		/// 演出の終了待機時間
		/// </summary>
		[SerializeField]
		private float finishWaitDuration = 0.1f;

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

			// 演出開始までの待機
			yield return new WaitForSeconds(initWaitDuration);

			while (elapsed < zoomDuration)
			{
				// This event uses scaled time, as does WaitForSeconds, so it stalls while
				// Time.timeScale is 0.
				elapsed += Time.deltaTime;
				// Lerp clamps the ratio at 1, so the last frame lands exactly on 5.4. With the
				// default 2.7 and zoomDuration 0.75, an elapsed time of 0.375 gives a size of
				// 4.05.
				cameraController.SetZoomSize(Mathf.Lerp(cameraController.ZoomInSize, CameraController.ZoomOutSize, elapsed / zoomDuration));
				cameraController.SetLookTargetPos(Vector3.Lerp(cameraController.InitCameraLookTarget, Vector3.zero, elapsed / zoomDuration));
				yield return null;
			}

			// 終了後待機
			yield return new WaitForSeconds(finishWaitDuration);

			IsPlaying = false;
		}
	}
}
