/*
 * Free-touch cursor moved by the mouse or the keyboard axes, with no item attached. A left click
 * reports the cursor's local position. HideCursorForFixedTime starts a timer, and LateUpdate
 * counts it down each frame, keeping the cursor object hidden until it reaches zero. The owner
 * calls UpdateCursor each frame. The touch area is active only between OnStart and OnClose.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Project.Component;
using Project.Data;
using Project.Common;
using Project.Define;

namespace Project.UI
{
	public sealed class PunishmentFreeTouchView : BaseAnimationView<PunishmentData> , IPointerClickHandler
	{
		[SerializeField] private GameObject cursorObj = default;
		[SerializeField] private MouseCursor mouseCursor = default;
		[SerializeField] private GameObject touchAreaObj = default;
		[SerializeField] private float moveSpeed = 1.0f;

		/// <summary>
		/// Seconds the cursor stays hidden after HideCursorForFixedTime.
		/// </summary>
		[SerializeField] private float cursorHideDuration = 0.5f;

		private float cursorHideRemainTime = 0.0f;

		private System.Action<Vector2> onTouch = default;

		private Vector2 mousePos = default;

		public Vector2 TouchPos { get { return cursorObj.transform.localPosition; } }
		/// <summary>
		/// True while the hide timer is still positive.
		/// </summary>
		public bool IsHideCursor { get { return 0 < cursorHideRemainTime; } }

		public override void ApplyParam(PunishmentData param)
		{
		}

		private void Awake()
		{
			touchAreaObj.SetActive(false);
		}

		private void LateUpdate()
		{
			// Clamped to [0, cursorHideDuration]. For example, a 0.5 s duration at 60 fps runs out
			// after about 30 frames.
			cursorHideRemainTime = Mathf.Clamp(cursorHideRemainTime - Time.deltaTime, 0, cursorHideDuration);
			cursorObj.SetActive(cursorHideRemainTime <= 0);
		}

		protected override void OnOpen()
		{
			// Opening clears any hide still pending.
			cursorHideRemainTime = 0;
		}

		protected override void OnStart()
		{
			mousePos = mouseCursor.getAnchoredPos();
			touchAreaObj.SetActive(true);
			base.OnStart();
		}

		protected override void OnClose()
		{
			touchAreaObj.SetActive(false);
		}

		public void Reset()
		{
			// Re-centres the cursor without any callback. Unity also calls a method with this name
			// in the editor when the component is reset.
			cursorObj.transform.localPosition = Vector3.zero;
		}

		public void HideCursorForFixedTime()
		{
			cursorHideRemainTime = cursorHideDuration;
		}

		public void UpdateCursor()
		{
			var currentMousePos = mouseCursor.getAnchoredPos();

			bool isUseMouseInput = false;
			if (mousePos != currentMousePos)
			{
				// The mouse places the cursor directly and skips the keyboard path for that call.
				cursorObj.transform.localPosition = currentMousePos;
				isUseMouseInput = true;
			}
			mousePos = currentMousePos;

			if (isUseMouseInput) { return; }

			//キーボード操作
			var inputSpeed = new Vector2(InputManager.I.GetAxis(InputManager.Key.PunishmentCursorHorizontal), InputManager.I.GetAxis(InputManager.Key.PunishmentCursorVertical));
			if (inputSpeed == Vector2.zero) { return; }

			var local = cursorObj.transform.localPosition;
			local.x += inputSpeed.x * moveSpeed;
			local.y += inputSpeed.y * moveSpeed;

			//全方から出ないようにクリップ
			if (GameConfig.ScreenSize.x / 2 < local.x) { local.x = GameConfig.ScreenSize.x / 2; }
			else if (local.x < -GameConfig.ScreenSize.x / 2) { local.x = -GameConfig.ScreenSize.x / 2; }
			//全方から出ないようにクリップ
			if (GameConfig.ScreenSize.y / 2 < local.y) { local.y = GameConfig.ScreenSize.y / 2; }
			else if (local.y < -GameConfig.ScreenSize.y / 2) { local.y = -GameConfig.ScreenSize.y / 2; }
			// Unlike the card-use view, no move callback fires here. The position is read through
			// TouchPos or a click.
			cursorObj.transform.localPosition = local;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			//左クリック以外
			if(eventData.button != PointerEventData.InputButton.Left) { return; }

			onTouch?.Invoke(cursorObj.transform.localPosition);
		}

		public void OnTouch(System.Action<Vector2> action)
		{
			onTouch = action;
		}
	}
} //Project.UI
