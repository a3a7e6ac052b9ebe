/*
 * Routes title-scene input by state. Update polls InputManager each frame. In TitleEvent state,
 * any key invokes the skip callback. In MenuSelect, Enter confirms the view's current menu and up
 * or down moves the cursor, while None does nothing. ChangeState also shows the touch block only
 * in None, and Setup forwards menu picks made through the view to the same selection callback.
 */
using System;
using Project.Common;
using Project.Scene;
using UnityEngine;
using static Project.UI.TitleView;

namespace Project.App.Title
{
	/// <summary>
	/// タイトルシーンの入力管理
	/// </summary>
	public sealed class TitleInputController : MonoBehaviour
	{
		// ステート
		public enum State
		{
			None,
			TitleEvent,
			MenuSelect,
		}
		
		// シーン
		[SerializeField] private TitleScene scene = null;
		
		// タッチブロック
		[SerializeField] private GameObject touchBlock = null;

		// スキップイベントコールバック
		private Action onSkipEvent = null;
		
		// メニュー選択コールバック
		private Action<Menu> onSelectedMenu = null;

		// 現在のステート
		private State state = default;

		/// <summary>
		/// セットアップ処理
		/// </summary>
		public void Setup()
		{
			scene.TitleView.OnSelectedMenu((menu) =>
			{
				// Picks from the view and from the Enter key both end in onSelectedMenu, so one
				// handler serves both.
				onSelectedMenu?.Invoke(menu);
			});
		}
		
		/// <summary>
		/// 更新処理
		/// </summary>
		private void Update()
		{
			switch (state)
			{
				case State.TitleEvent:
					UpdateTitleEventState();
					break;
				case State.MenuSelect:
					UpdateMenuSelectState();
					break;
			}
		}

		/// <summary>
		/// タイトルイベント時の更新処理
		/// </summary>
		private void UpdateTitleEventState()
		{
			// 画面に触れたらイベントスキップ
			if (InputManager.I.GetAnyKey())
				onSkipEvent?.Invoke();
		}

		/// <summary>
		/// メニュー選択時の更新処理
		/// </summary>
		private void UpdateMenuSelectState()
		{
			// 決定ボタン
			if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
			{
				// 現在選択中のメニューに対して選択イベント
				onSelectedMenu(scene.TitleView.CurrentSelectMenu);
				// Returning here stops a cursor key pressed on the same frame as Enter from moving
				// the cursor after the choice is made.
				return;
			}

			if (InputManager.I.GetButtonDown(InputManager.Key.CursorUp))
			{
				// カーソル上移動
				scene.TitleView.MoveCursor(true);
			}
			else if (InputManager.I.GetButtonDown(InputManager.Key.CursorDown))
			{
				// カーソル下移動
				scene.TitleView.MoveCursor(false);
			}
		}

		/// <summary>
		/// ステートを変更
		/// </summary>
		public void ChangeState(State state)
		{
			this.state = state;
			
			// タッチブロックの表示制御
			touchBlock.SetActive(state == State.None);
		}

		/// <summary>
		/// スキップイベント時のコールバックを設定
		/// </summary>
		public void OnSkipEvent(Action action)
		{
			onSkipEvent = action;
		}

		/// <summary>
		/// メニュー選択時のコールバックを設定
		/// </summary>
		public void OnSelectedMenu(Action<Menu> action)
		{
			onSelectedMenu = action;
		}
	}
}
