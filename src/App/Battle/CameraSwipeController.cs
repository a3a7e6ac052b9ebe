/*
 * Converts horizontal drags into InputVal. Each drag event sets InputVal to minus 0.1 times the
 * pointer's x delta, so a 20-pixel move to the right gives -2. LateUpdate resets it to 0 every
 * frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Project.App.Battle
{
	/// <summary>
	/// カメラスワイプ操作クラス
	/// </summary>
	public sealed class CameraSwipeController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		/// <summary>
		/// 入力値
		/// </summary>
		public float InputVal { get; private set; }

		private void LateUpdate()
		{
			InputVal = 0f;
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			InputVal = 0f;
		}

		public void OnDrag(PointerEventData eventData)
		{
			InputVal = -eventData.delta.x * 0.1f;
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			InputVal = 0f;
		}
	}
}
