/*
 * Maps key presses on the profile screen to three callbacks, back, battle deck and game menu, and
 * Setup wires the header and main view buttons to the same callbacks. Keys are read only while the
 * state is Profile; ChangeState sets the state and activates touchBlock only in None.
 */
using System;
using UnityEngine;
using Framework;
using Project.App.Common;
using Project.Common;
using Project.Component;
using Project.Scene;
namespace Project.App.Profile {

	public sealed class ProfileInputController : MonoBehaviour {

		public enum State {
			None,
			Profile,
		}

		[SerializeField] private ProfileScene scene = null;
		[SerializeField] private GameObject touchBlock = null;
		private Action onBack;
		private Action onOpenBattleDeck;
		private Action onOpenGameMenu;
		private State state;

		/// <summary>
		/// Read-only view of the state, so callers can check the mode without changing it.
		/// </summary>
		public State InputState { get { return state; } }

		public void Setup() {
			scene.HeaderView.OnClickMenuButton(() => { onOpenGameMenu?.Invoke(); });
			scene.HeaderView.OnClickDeckButton(() => { onOpenBattleDeck?.Invoke(); });
			scene.MainView.OnClickBackButton(() => { onBack?.Invoke(); });
		}

		private void Update() {
			switch(state){
				case State.Profile: UpdateProfileState(); break;
			}
		}

		/// <summary>
		/// Checks Cancel, BattleDeck, then Pause and returns after the first hit, so one callback
		/// fires per frame and Cancel wins if several are pressed together.
		/// </summary>
		private void UpdateProfileState() {
			//戻る
			if( SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Cancel)){
				onBack?.Invoke();
				return;
			}
			//戦闘デッキ一覧
			if( SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.BattleDeck)){
				onOpenBattleDeck?.Invoke();
				return;
			}

			//ゲームメニュー
			if( SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Pause)){
				onOpenGameMenu?.Invoke();
				return;
			}
		}

		public void ChangeState(State state) {
			this.state = state;
			touchBlock.SetActive(state==State.None);
		}


		/// <summary>
		/// Setters replace any earlier callback; an unset one is skipped by ?.Invoke.
		/// </summary>
		public void OnBack(Action action) { onBack = action; }
		public void OnOpenBattleDeck(Action action) { onOpenBattleDeck = action; }
		public void OnOpenGameMenu(Action action) { onOpenGameMenu = action; }

	} // class ProfileInputController

} // namespace Project.App.Profile
