/*
 * Aims a selected punishment item card. It shows the item's icon and moves a cursor with the mouse
 * or the keyboard axes. Every cursor move reports the item ID and the cursor's local position to
 * one callback, and a left click reports them to another. The touch area is active only between
 * OnStart and OnClose. The class has no Update, so the owner must call UpdateCursor each frame.
 * Within one call, mouse movement takes priority over keyboard input.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Project.Component;
using Project.Data;
using Project.Common;
using Project.Db;
using Project.Define;

namespace Project.UI
{
	public sealed class PunishmentCardUseView : BaseAnimationView<MasterPunishmentItem.Data>, IPointerClickHandler
	{
		[SerializeField] private GameObject cursorObj = default;
		[SerializeField] private Image iconImage = default;
		[SerializeField] private SpriteAtlas atlas = default;
		[SerializeField] private RectTransform cursorArea = default;
		[SerializeField] private MouseCursor mouseCursor = default;
		[SerializeField] private GameObject touchAreaObj = default;


		/// <summary>
		/// Units moved per UpdateCursor call at full axis input. It is not scaled by frame time.
		/// </summary>
		[SerializeField] private float moveSpeed = 1.0f;

		/// <summary>
		/// The anchored mouse position seen on the previous UpdateCursor. A difference from it
		/// counts as mouse movement.
		/// </summary>
		private Vector2 mousePos = default;

		private System.Action<int, Vector2> onUseCard;
		private System.Action<int, Vector2> onMoveCursor;

		public int ItemID { get; private set; } = default;
		public GameObject CursorObj { get { return cursorObj; } }
		public Vector2 UsePos { get { return cursorObj.transform.localPosition; } }

		private void Awake()
		{
			touchAreaObj.SetActive(false);
		}

		public override void ApplyParam(MasterPunishmentItem.Data param)
		{
			iconImage.sprite = atlas.GetSprite(param.IconSpriteName);
			this.ItemID = param.ID;
		}

		protected override void OnStart()
		{
			// Sampled at start, so a mouse that has not moved does not snap the cursor on the
			// first update.
			mousePos = mouseCursor.getAnchoredPos();
			touchAreaObj.SetActive(true);
			base.OnStart();
		}

		protected override void OnClose()
		{
			touchAreaObj.SetActive(false);
		}

		public void UpdateCursor()
		{
			var currentMousePos = mouseCursor.getAnchoredPos();

			bool isUseMouseInput = false;
			// Any mouse change moves the cursor to the mouse and skips keyboard input for that
			// call.
			if (mousePos != currentMousePos)
			{
				SetCursorPos(currentMousePos);
				isUseMouseInput = true;
			}
			mousePos = currentMousePos;

			if (isUseMouseInput) { return; }

			//キーボード操作
			var inputSpeed = new Vector2(InputManager.I.GetAxis(InputManager.Key.PunishmentCursorHorizontal), InputManager.I.GetAxis(InputManager.Key.PunishmentCursorVertical));
			if (inputSpeed == Vector2.zero) { return; }

			var local = cursorObj.transform.localPosition;
			// Example: axis 0.5 with moveSpeed 4 moves the cursor 2 units.
			local.x += inputSpeed.x * moveSpeed;
			local.y += inputSpeed.y * moveSpeed;

			//全方から出ないようにクリップ
			if (GameConfig.ScreenSize.x / 2 < local.x) { local.x = GameConfig.ScreenSize.x / 2; }
			else if (local.x < -GameConfig.ScreenSize.x / 2) { local.x = -GameConfig.ScreenSize.x / 2; }
			//全方から出ないようにクリップ
			if (GameConfig.ScreenSize.y / 2 < local.y) { local.y = GameConfig.ScreenSize.y / 2; }
			else if (local.y < -GameConfig.ScreenSize.y / 2) { local.y = -GameConfig.ScreenSize.y / 2; }
			// Both axes are clamped to plus or minus half of GameConfig.ScreenSize around the
			// local origin. For example, a width of 1920 limits x to [-960, 960]. The mouse path
			// has no clamp.
			SetCursorPos(local);
		}

		public void SetCursorWorldPos(Vector3 pos)
		{
			// Depth is dropped, so only the x and y of the world point place the cursor.
			pos.z = 0;
			cursorObj.transform.position = pos;
			// The callback reads the local position after the world assignment, so listeners get
			// the same space as SetCursorPos reports.
			onMoveCursor?.Invoke(ItemID, cursorObj.transform.localPosition);
		}

		private void SetCursorPos(Vector3 pos)
		{
			cursorObj.transform.localPosition = pos;
			onMoveCursor?.Invoke(ItemID, pos);
		}

		protected override void OnOpen()
		{
			// Opening re-centres the cursor and also fires the move callback.
			SetCursorPos(Vector3.zero);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			//左クリック以外
			if (eventData.button != PointerEventData.InputButton.Left) { return; }

			// Reports the cursor's local position, not the pointer's click position.
			onUseCard?.Invoke(ItemID, cursorObj.transform.localPosition);
		}

		public void OnUseItem(System.Action<int, Vector2> action)
		{
			// Replaces any earlier callback, so there is a single subscriber. The same applies to
			// OnMoveCursor.
			onUseCard = action;
		}

		public void OnMoveCursor(System.Action<int, Vector2> action)
		{
			onMoveCursor = action;
		}

	}
} //Project.UI
