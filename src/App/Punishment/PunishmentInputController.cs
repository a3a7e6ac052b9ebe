/*
 * Turns UI view events and per-frame button presses into the punishment scene's actions, which are
 * handed in as callbacks through the On... setters. Setup must run once to forward view events
 * (menu, free touch, skip, card select, card use) to the callback fields. Because the lambdas read
 * the fields when fired, callbacks may be registered before or after Setup. Update polls
 * InputManager only for the current State set by ChangeState, and each setter holds a single
 * callback, so registering again replaces the old one.
 */
using System;
using UnityEngine;

using Project.Common;
using Project.Scene;

namespace Project.App.Punishment
{
	/// <summary>
	/// プニッシュメント入力コントローラー
	/// </summary>
	public sealed class PunishmentInputController : MonoBehaviour
	{
		/// <summary>入力ステート</summary>
		public enum State
		{
			/// <summary>
			/// None makes Update poll nothing and, through ChangeState, shows touchBlock.
			/// </summary>
			None,
			CardSelect,
			FreeTouch,
			CardUse,
			PunishmentViewer,
			TutorialCardSelect,
			TutorialCardUse,
		}

		// プロパティ
		/// <summary>入力ステート</summary>
		public State InputState { get { return state; } }

		// アタッチ
		[SerializeField] PunishmentScene scene = null;
		[SerializeField] GameObject touchBlock = null;

		// メンバ
		private State state = State.None;

		// コールバック
		private Action onOpenGameMenu;
		private Action<int> onSelectedItem;
		private Action onSelectedFreeTouch;
		private Action onSelectedViewMode;
		private Action<Vector2> onTouch;
		private Action onCancelTouch;
		private Action onCancelViewMode;
		private Action<int, Vector2> onUseItem;
		private Action onCancelItemUse;
		private Action onSkipPunishment;

		// メソッド
		/// <summary>
		/// セットアップ
		/// </summary>
		public void Setup()
		{
			scene.MainView.OnClickMenuButton(() =>
			{
				// The menu button is ignored while the state is None; the other view events below
				// are forwarded whatever the state.
				if (state == State.None) { return; }
				onOpenGameMenu?.Invoke();
			});

			scene.HandCardView.OnClickFreeTouch(() =>
			{
				onSelectedFreeTouch?.Invoke();
			});

			scene.HandCardView.OnClickSkip(() =>
			{
				onSkipPunishment?.Invoke();
			});

			scene.HandCardView.OnSelectedItem(id =>
			{
				onSelectedItem?.Invoke(id);
			});

			scene.FreeTouchView.OnTouch(pos =>
			{
				onTouch?.Invoke(pos);
			});

			scene.CardUseView.OnUseItem((id, pos) =>
			{
				onUseItem?.Invoke(id, pos);
			});
		}

		void Update()
		{
			switch (state)
			{
				// The tutorial states reuse the normal handlers with isTutorial set, and None
				// falls through with no polling.
				case State.CardSelect: UpdateCardSelectState(false); break;
				case State.FreeTouch: UpdateFreeTouchState(); break;
				case State.CardUse: UpdateCardUseState(false); break;
				case State.PunishmentViewer: UpdatePunishmentViewerState(); break;
				case State.TutorialCardSelect: UpdateCardSelectState(true); break;
				case State.TutorialCardUse: UpdateCardUseState(true); break;
			}
		}

		/// <summary>
		/// アイテム選択時の更新処理
		/// </summary>
		/// <param name="isTutorial">チュートリアル時の動作をする</param>
		private void UpdateCardSelectState(bool isTutorial)
		{
			var im = InputManager.I;
			// This is an else-if chain, so at most one action fires per frame and the earliest key
			// in this order wins; in the tutorial only Enter is honored.
			if (im.GetButtonDown(InputManager.Key.Enter))
			{
				onSelectedItem?.Invoke(scene.HandCardView.SelectCardID);
			}
			else if (im.GetButtonDown(InputManager.Key.PunishmentViewMode) && !isTutorial)
			{
				onSelectedViewMode?.Invoke();
			}
			else if (im.GetButtonDown(InputManager.Key.Xbox_X) && !isTutorial)
			{
				onSelectedFreeTouch?.Invoke();
			}
			else if (im.GetButtonDown(InputManager.Key.AdvAllSkip) && !isTutorial)
			{
				onSkipPunishment?.Invoke();
			}
			else if (im.GetButtonDown(InputManager.Key.CursorLeft) && !isTutorial)
			{
				scene.HandCardView.MoveCursor(true);
			}
			else if (im.GetButtonDown(InputManager.Key.CursorRight) && !isTutorial)
			{
				scene.HandCardView.MoveCursor(false);
			}
			else if (im.GetButtonDown(InputManager.Key.Pause) && !isTutorial)
			{
				onOpenGameMenu?.Invoke();
			}
		}

		/// <summary>
		/// 自由タッチ時の更新処理
		/// </summary>
		private void UpdateFreeTouchState()
		{
			var im = InputManager.I;
			if (im.GetButtonDown(InputManager.Key.Enter))
			{
				// Enter touches at the view's current cursor position, reaching the same callback
				// as the pointer path wired in Setup.
				onTouch?.Invoke(scene.FreeTouchView.TouchPos);
			}
			else if (im.GetButtonDown(InputManager.Key.Cancel))
			{
				onCancelTouch?.Invoke();
			}
			else if (im.GetButtonDown(InputManager.Key.Pause))
			{
				onOpenGameMenu?.Invoke();
			}
			else
			{
				// The cursor moves only on frames where none of the three keys was pressed.
				scene.FreeTouchView.UpdateCursor();
			}
		}

		/// <summary>
		/// アイテム使用時の更新処理
		/// </summary>
		/// <param name="isTutorial">チュートリアル時の動作をする</param>
		private void UpdateCardUseState(bool isTutorial)
		{
			var im = InputManager.I;
			// In the tutorial Enter still uses the item and the cursor still moves, but cancel and
			// pause are ignored.
			if (im.GetButtonDown(InputManager.Key.Enter))
			{
				onUseItem?.Invoke(scene.CardUseView.ItemID, scene.CardUseView.UsePos);
			}
			else if (im.GetButtonDown(InputManager.Key.Cancel) && !isTutorial)
			{
				onCancelItemUse?.Invoke();
			}
			else if (im.GetButtonDown(InputManager.Key.Pause) && !isTutorial)
			{
				onOpenGameMenu?.Invoke();
			}
			else
			{
				scene.CardUseView.UpdateCursor();
			}
		}

		/// <summary>
		/// パニッシュメントビューワー時の更新処理
		/// </summary>
		private void UpdatePunishmentViewerState()
		{
			var im = InputManager.I;
			// The same view-mode key that triggers onSelectedViewMode in CardSelect triggers
			// onCancelViewMode here.
			if (im.GetButtonDown(InputManager.Key.PunishmentViewMode))
			{
				onCancelViewMode?.Invoke();
			}
			else if (im.GetButtonDown(InputManager.Key.Pause))
			{
				onOpenGameMenu?.Invoke();
			}
		}

		public void ChangeState(State state)
		{
			this.state = state;
			// touchBlock is active only in None and hidden in every other state.
			touchBlock.SetActive(state == State.None);
		}

		public void OnOpenGameMenu(Action action)
		{
			onOpenGameMenu = action;
		}

		public void OnSelectedItem(Action<int> action)
		{
			onSelectedItem = action;
		}

		public void OnSelectedFreeTouch(Action action)
		{
			onSelectedFreeTouch = action;
		}

		public void OnSelectedViewMode(Action action)
		{
			onSelectedViewMode = action;
		}

		public void OnTouch(Action<Vector2> action)
		{
			onTouch = action;
		}

		public void OnCancelTouch(Action action)
		{
			onCancelTouch = action;
		}

		public void OnCancelViewMode(Action action)
		{
			onCancelViewMode = action;
		}

		public void OnUseItem(Action<int, Vector2> action)
		{
			onUseItem = action;
		}

		public void OnCancelItemUse(Action action)
		{
			onCancelItemUse = action;
		}

		public void OnSkipPunishment(Action action)
		{
			onSkipPunishment = action;
		}
	}
}
