/*
 * Turns touch and controller input on the character select screen into four callbacks: card
 * selected, card decided, card cancelled and back. Setup wires the scene's header, card and
 * confirm views to lambdas that read the callback fields only when fired, so the On... setters may
 * run before or after it. Each frame Update polls InputManager for the current state. ChangeState
 * decides which keys count and toggles touchBlock.
 */
using System;
using Framework;
using Project.Common;
using Project.Scene;
using Project.UI;
using UnityEngine;

namespace Project.App.CharacterSelect
{

	/// <summary>
	/// キャラ選択の入力にまつわるコントローラークラス
	/// </summary>
	public sealed class CharacterSelectInputController : MonoBehaviour
	{
		[SerializeField] private CharacterSelectScene scene = null;
		[SerializeField] private GameObject touchBlock = null;

		/// <summary>
		/// In None, Update polls no keys; each of the other three values picks the handler that
		/// runs every frame.
		/// </summary>
		private State                 state                   = State.None;
		private Action<int>           onSelectedCard          = null;
		private Action<int>           onDecidedCard           = null;
		private Action                onCancelCard            = null;
		private Action                onBack                  = null;

		public enum State {
			None,
			CharacterSelectBefore,
			CharacterSelectAfter,
			TutorialCharacterSelectBefore,
		}
		public State InputState { get { return state; } }

		/// <summary>
		/// セットアップ
		/// </summary>
		public void Setup()
		{
			// 戻るボタン
			scene.HeaderView.OnClickBack(() => onBack?.Invoke());

			// カードボタン
			scene.CardView.OnClickCard((int id) => {
				// Card touches count only while a card is being chosen; in CharacterSelectAfter or
				// None they are dropped, while the back and confirm buttons are not gated by
				// state.
				if (state != State.CharacterSelectBefore && state != State.TutorialCharacterSelectBefore) {
					return;
				}
			    onSelectedCard?.Invoke(id);
			});

			// 確定ボタン
			scene.ConfirmView.OnPositive(() => onDecidedCard?.Invoke(scene.CardView.SelectCharacterID));

			// キャンセルボタン
			scene.ConfirmView.OnNegative(() => onCancelCard?.Invoke());
		}

		void Update() {
			// 入力待ちの処理
			switch (state) {
				case State.CharacterSelectBefore: {
					UpdateCharacterSelectBeforeState();
					break;
				}
				case State.CharacterSelectAfter: {
					UpdateCharacterSelectAfterState();
					break;
				}
				case State.TutorialCharacterSelectBefore: {
					UpdateCharacterSelectBeforeState(true);
					break;
				}
			}
		}

		/// <summary>
		/// Tutorial mode keeps only Enter and ignores cancel and cursor moves. Each branch returns,
		/// so at most one action runs per frame, with Enter checked first.
		/// </summary>
		private void UpdateCharacterSelectBeforeState(bool isTutorial = false) {
			// カーソル確定
			if (InputManager.I.GetButtonDown(InputManager.Key.Enter)) {
				onSelectedCard?.Invoke(scene.CardView.SelectCharacterID);
				return;
			}

			// 戻る
			if (InputManager.I.GetButtonDown(InputManager.Key.Cancel) && !isTutorial) {
				onBack?.Invoke();
				return;
			}
			// カーソル左
			if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft) && !isTutorial) {
				scene.CardView.MoveCursor(true);
				return;
			}

			// カーソル右
			if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight) && !isTutorial) {
				scene.CardView.MoveCursor(false);
				return;
			}
		}

		/// <summary>
		/// Left/right moves the confirm cursor. Enter dispatches on the highlighted menu: Positive
		/// decides with the card view's current ID and Negative cancels. Cancel always cancels.
		/// </summary>
		private void UpdateCharacterSelectAfterState() {
			if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft)) {
				scene.ConfirmView.MoveCursor(true);
				return;
			}
			else if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight)) {
				scene.ConfirmView.MoveCursor(false);
				return;
			}
			else if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
			{
				switch (scene.ConfirmView.SelectMenu) {
				    case CharacterSelectConfirmView.Menu.Positive: {
						onDecidedCard?.Invoke(scene.CardView.SelectCharacterID);
				        break;
				    }
				    case CharacterSelectConfirmView.Menu.Negative: {
						onCancelCard?.Invoke();
						break;
				    }
				    default:
				        break;
				}
			}
			else if (InputManager.I.GetButtonDown(InputManager.Key.Cancel)) {
				onCancelCard?.Invoke();
				return;
			}
		}

		/// <summary>
		/// ステートを変更する
		/// </summary>
		public void ChangeState(State state)
		{
			this.state = state;
			// touchBlock is active only in None and inactive in every input state.
			touchBlock.SetActive(state == State.None);
		}

		/// <summary>
		/// カードを選択した時のコールバックを設定する
		/// </summary>
		public void OnSeletedCard(Action<int> action)
		{
			onSelectedCard = action;
		}

		/// <summary>
		/// カードを決定した時のコールバックを設定する
		/// </summary>
		public void OnDecidedCard(Action<int> action)
		{
			onDecidedCard = action;
		}

		/// <summary>
		/// カードを選択キャンセルした時のコールバックを設定する
		/// </summary>
		public void OnCancelCard(Action action)
		{
			onCancelCard = action;
		}

		/// <summary>
		/// 戻る時のコールバックを設定する
		/// </summary>
		public void OnBack(Action action)
		{
			onBack = action;
		}
	}
}
