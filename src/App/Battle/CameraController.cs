using Cinemachine;
using Project.Utility;
using System.Collections;
using UnityEngine;

namespace Project.App.Battle
{
	/// <summary>
	/// バトルカメラの制御クラス
	/// </summary>
	public sealed class CameraController : MonoBehaviour
	{
		/// <summary>
		/// 最大ZoomOut値
		/// </summary>
		public const float ZoomOutSize = 5.4f;

		/// <summary>
		/// 全体表示にかかる時間
		/// </summary>
		private const float FullScreenDuration = 0.25f;

		/// <summary>
		/// カメラオブジェクト
		/// </summary>
		[SerializeField]
		private Camera gameCamera = default;

		/// <summary>
		/// バーチャルカメラ
		/// </summary>
		[SerializeField]
		private CinemachineVirtualCamera virtualCamera = default;

		/// <summary>
		/// カメラの注視目標
		/// </summary>
		[SerializeField]
		private Transform lookTarget = default;

		/// <summary>
		/// ズーム最大値
		/// </summary>
		[SerializeField, Range(0.1f, ZoomOutSize)]
		private float zoomSize = 2.7f;

		/// <summary>
		/// ズームスピード
		/// </summary>
		[SerializeField]
		private float zoomSpeed = 1f;

		/// <summary>
		/// 移動スピード
		/// </summary>
		[SerializeField]
		private float moveSpeed = 1f;

		/// <summary>
		/// 中央からのオフセット
		/// </summary>
		[SerializeField]
		private float battleBaseOffeset = 1f;

		/// <summary>
		/// 初期カメラのオフセット
		/// </summary>
		[SerializeField]
		private float initCameraOffset = 2.5f;
		
		/// <summary>
		/// カメラを動かしているか
		/// </summary>
		private bool isMovingCamera = false;

		/// <summary>
		/// ズームインサイズ
		/// </summary>
		public float ZoomInSize => zoomSize;

		/// <summary>
		/// 初期のカメラ注視目標
		/// </summary>
		public Vector3 InitCameraLookTarget { get; private set; }

		/// <summary>
		/// カメラセットアップ
		/// </summary>
		/// <param name="playerBasePos">プレイヤー拠点位置</param>
		/// <param name="enemyBasePos">相手拠点位置</param>
		public void Setup(Vector3 playerBasePos, Vector3 enemyBasePos)
		{
			// The lens starts fully zoomed in; Zoom and SetZoomSize never go below this size.
			virtualCamera.m_Lens.OrthographicSize = zoomSize;

			// Only the player base is used; enemyBasePos has no effect here.
			Vector3 lookTargetPos = playerBasePos;
			// Y is flattened so the camera looks at ground level.
			lookTargetPos.y = 0;
			// Kept so the start camera event can ease from this point back to the origin.
			InitCameraLookTarget = lookTargetPos;
			lookTarget.position = lookTargetPos;
		}

		/// <summary>
		/// ズーム
		/// </summary>
		/// <param name="delta"></param>
		public void Zoom(float delta)
		{
			// Input is ignored while the full-screen transition owns the lens and the target.
			if (isMovingCamera) return;
			// Positive delta shrinks the orthographic size, so it zooms in. Unscaled time keeps
			// zoom working while timeScale is 0.
			float value = virtualCamera.m_Lens.OrthographicSize + -delta * zoomSpeed * Time.unscaledDeltaTime;
			// The size is held between zoomSize and ZoomOutSize, e.g. 2.7 to 5.4 with the
			// defaults.
			virtualCamera.m_Lens.OrthographicSize = Mathf.Clamp(value, zoomSize, ZoomOutSize);
		}

		/// <summary>
		/// ズーム
		/// </summary>
		/// <param name="size"></param>
		public void SetZoomSize(float size)
		{
			virtualCamera.m_Lens.OrthographicSize = Mathf.Clamp(size, zoomSize, ZoomOutSize);
		}

		/// <summary>
		/// カメラを移動
		/// </summary>
		/// <param name="delta"></param>
		public void Move(float delta)
		{
			if (isMovingCamera) return;
			// Starts from the real camera position, not lookTarget, so the pan follows what is on
			// screen even while Cinemachine is still damping.
			var pos = gameCamera.transform.position;
			pos.x += delta * moveSpeed * Time.unscaledDeltaTime;
			// Z is reset to 0, so panning only ever moves along X.
			pos.z = 0f;
			lookTarget.position = pos;
		}

		/// <summary>
		/// カメラ注視目標座標をセット
		/// </summary>
		/// <param name="pos"></param>
		public void SetLookTargetPos(Vector3 pos)
		{
			lookTarget.position = pos;
		}

		/// <summary>
		/// 画面全体が映るように遷移する
		/// </summary>
		public void FullScreen()
		{
			if (isMovingCamera) return;
			// Already fully zoomed out, so no transition is started.
			if (ZoomOutSize <= virtualCamera.m_Lens.OrthographicSize) return;

			StartCoroutine(ProcFullScreen());
		}

		/// <summary>
		/// 画面全体が映るように遷移する処理
		/// </summary>
		private IEnumerator ProcFullScreen()
		{
			isMovingCamera = true;

			float elapsed = 0f;
			float startSize = virtualCamera.m_Lens.OrthographicSize;
			var startPos = lookTarget.position;
			// Unscaled time lets this run while a cut-in holds timeScale at 0.
			while (elapsed < FullScreenDuration)
			{
				elapsed += Time.unscaledDeltaTime;
				float rate = elapsed / FullScreenDuration;
				// rate can go past 1 on the last frame; the values set after the loop fix the end
				// state.
				virtualCamera.m_Lens.OrthographicSize = Easing.EaseOutQuad(startSize, ZoomOutSize, rate);
				lookTarget.position = Easing.EaseOutQuad(startPos, Vector3.zero, rate);
				yield return null;
			}

			// Snaps to the exact end values, because the loop may stop just short of or past them.
			lookTarget.position = Vector3.zero;
			virtualCamera.m_Lens.OrthographicSize = ZoomOutSize;
			// Cleared only after the end values are set, so Zoom and Move stay blocked during the
			// snap.
			isMovingCamera = false;
		}
	}
}
