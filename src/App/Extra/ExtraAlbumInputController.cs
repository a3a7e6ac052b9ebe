/*
 * Turns keyboard and controller input on the extra album screen into callbacks, picking a
 * per-frame handler by the current State. Setup wires the scene's click events to the same
 * callback fields, so touch and key input reach the same handlers, which callers register through
 * the setters at the end. ChangeState selects the Update handler, rebinds the shared back and
 * scale buttons to the still or portrait callbacks, and activates touchBlock only in State.None.
 * In None, Update reads no keys at all.
 */
using System;
using UnityEngine;
using Framework;
using Project.App.Common;
using Project.Common;
using Project.Component;
using Project.Scene;
namespace Project.App.Extra {

	public sealed class ExtraAlbumInputController : MonoBehaviour {

		/// <summary>
		/// None leaves Update idle; each of the other three values maps to one Update handler.
		/// </summary>
		public enum State {
			None,
			StillSelect,
			StillView,
			PortraitView,
		}

		[SerializeField] private ExtraAlbumScene scene = null;
		[SerializeField] private GameObject touchBlock = null;
		/// <summary>
		/// Starts as None, so no keys are read until ChangeState is called.
		/// </summary>
		private State state;
		/// <summary>
		/// Callbacks are invoked with ?. so an unregistered one is simply skipped.
		/// </summary>
		private Action<int> onSelectedAlbum;
		private Action onBack;
		private Action onPreviewNextStill;
		private Action onCancelPreviewStill;
		private Action onScalePreviewStill;
		public Action onPreviewNextPortraitFace;
		private Action onCancelPreviewPortrait;
		private Action onScalePreviewPortrait;
		private Action onSwitchVisibleUI;

		/// <summary>
		/// Each lambda reads its callback field when it fires instead of capturing the delegate
		/// now, so Setup may run before or after the setters.
		/// </summary>
		public void Setup() {
			scene.AlbumView.OnSelectedButton((int id) => { onSelectedAlbum?.Invoke(id); });
			scene.StillView.OnClickScreen(() => { onPreviewNextStill?.Invoke(); });
			scene.HeaderView.OnClickBackButton(() => { onBack?.Invoke(); });
 			scene.PortraitView.OnClickScreen(() => { onPreviewNextPortraitFace?.Invoke(); });
			scene.ExtraAlbumScaleAndDisplayControllUIView.OnClickUIVisibleButton(() => { onSwitchVisibleUI?.Invoke(); });
		}

		/// <summary>
		/// Runs every frame; None falls through the switch with no input read.
		/// </summary>
		private void Update() {
			switch(state){
				case State.StillSelect:  UpdateStillSelectState(); break;
				case State.StillView:    UpdateStillViewState();    break;
				case State.PortraitView: UpdatePortraitViewState(); break;
			}
		}

		/// <summary>
		/// Keys are checked in a fixed order with a return after the first match, so at most one
		/// action happens per frame; pressing Up and Enter in the same frame only moves the cursor
		/// up.
		/// </summary>
		private void UpdateStillSelectState() {
			if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.CursorUp)){
				scene.AlbumView.MoveVerticalCursor(true);
				return;
			}
			
			if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.CursorDown)){
				scene.AlbumView.MoveVerticalCursor(false);
				return;
			}
			
			if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.CursorLeft)){
				scene.AlbumView.MoveHorizontalCursor(false);
				return;
			}
			
			if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.CursorRight)){
				scene.AlbumView.MoveHorizontalCursor(true);
				return;
			}
			
			if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Enter)){
				// Enter reuses the same callback as clicking an album button, passing the
				// currently highlighted id.
				onSelectedAlbum?.Invoke(scene.AlbumView.SelectButtonID);
				return;
			}
			
			if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Cancel)){
				onBack?.Invoke();
				return;
			}
			
			// Right shoulder buttons pass false to the header cursor and left ones pass true, the
			// reverse of the true/false used for Right/Left on the album grid.
			if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Xbox_RB) || SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Xbox_RT)){
				scene.HeaderView.MoveCursor(false);
				return;
			}
			
			if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Xbox_LB) || SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Xbox_LT)){
				scene.HeaderView.MoveCursor(true);
				return;
			}
		}

		/// <summary>
		/// An if/else chain followed by a separate block, so both parts run every frame; only when
		/// no action key was pressed does the else let StillView move the image.
		/// </summary>
		private void UpdateStillViewState() {
			if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Enter)){
				onPreviewNextStill?.Invoke();
			}else if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Cancel)){
				onCancelPreviewStill?.Invoke();
			}else if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Xbox_X)){
				onScalePreviewStill?.Invoke();
			}else if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Xbox_Y)){
				onSwitchVisibleUI?.Invoke();
			} else {
				scene.StillView.MoveStill();
			}

			// Any key other than Y and the left or right mouse button calls the visibility toggle,
			// but only while IsVisibleUI is false and the pan axes read zero; excluding Y keeps
			// the toggle from firing twice in one frame.
			if(SingletonMonoBehaviour<InputManager>.I.GetAnyKeyDown()){
				if(!SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Xbox_Y)) {
					if(!UnityEngine.Input.GetMouseButtonDown(0) && !UnityEngine.Input.GetMouseButtonDown(1)) {
						if(scene.ExtraAlbumScaleAndDisplayControllUIView.IsVisibleUI)
							return;
						// Both axes count here; e.g. a horizontal reading of 0.3 gives magnitude
						// 0.3 and cancels the toggle.
						var move = new Vector2(SingletonMonoBehaviour<InputManager>.I.GetAxis(InputManager.Key.ExtraStillHorizontal),SingletonMonoBehaviour<InputManager>.I.GetAxis(InputManager.Key.ExtraStillVertical));
						if(move.magnitude > 0f)
							return;
						onSwitchVisibleUI?.Invoke();
					}
				}
			}
		}

		/// <summary>
		/// Same layout as UpdateStillViewState, but it drives the portrait callbacks and moves the
		/// portrait.
		/// </summary>
		private void UpdatePortraitViewState() {
			if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Enter)){
				onPreviewNextPortraitFace?.Invoke();
			}else if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Cancel)){
				onCancelPreviewPortrait?.Invoke();
			}else if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Xbox_X)){
				onScalePreviewPortrait?.Invoke();
			}else if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Xbox_Y)) {
				onSwitchVisibleUI?.Invoke();
			} else {
				scene.PortraitView.Move();
			}

			if(SingletonMonoBehaviour<InputManager>.I.GetAnyKeyDown()){
				if(!SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Xbox_Y)) {
                    if(!UnityEngine.Input.GetMouseButtonDown(0) && !UnityEngine.Input.GetMouseButtonDown(1)) {
						if(scene.ExtraAlbumScaleAndDisplayControllUIView.IsVisibleUI)
							return;
						// Only the vertical axis is checked here, so a horizontal reading alone
						// does not stop the toggle.
						var move = SingletonMonoBehaviour<InputManager>.I.GetAxis(InputManager.Key.ExtraStillVertical);
						if(move != 0f)
							return;
						onSwitchVisibleUI?.Invoke();
					}
				}
						
			}
		}






		/// <summary>
		/// touchBlock is used without a null check, so it must be assigned in the inspector.
		/// </summary>
		public void ChangeState(State state) {
			this.state = state;

			// Rebinding on every change keeps the overlay's back and scale buttons aimed at the
			// mode that is active now.
			ChangeUIAction(state);

			touchBlock.SetActive(state==State.None);
		}

		private void ChangeUIAction(State state) {
			switch(state){
				case State.StillView: {
					scene.ExtraAlbumScaleAndDisplayControllUIView.OnClickBackButton(() => { onCancelPreviewStill?.Invoke(); });
					scene.ExtraAlbumScaleAndDisplayControllUIView.OnClickScaleButton(() => { onScalePreviewStill?.Invoke(); });
					break;
				}
				case State.PortraitView: {
					scene.ExtraAlbumScaleAndDisplayControllUIView.OnClickBackButton(() => { onCancelPreviewPortrait?.Invoke(); });
					scene.ExtraAlbumScaleAndDisplayControllUIView.OnClickScaleButton(() => { onScalePreviewPortrait?.Invoke(); });
					break;
				}
				// None and StillSelect clear both handlers, so the overlay's buttons do nothing
				// outside a preview.
				default: {
					scene.ExtraAlbumScaleAndDisplayControllUIView.ClearOnClickBackButton();
					scene.ExtraAlbumScaleAndDisplayControllUIView.ClearOnClickScaleButton();
					break;
				}
			}
		}











		/// <summary>
		/// Each setter replaces its callback rather than adding to it; passing null disables it.
		/// </summary>
		public void OnBack(Action action) { onBack = action; }
		public void OnSelectedAlbum(Action<int> action) { onSelectedAlbum = action; }
		public void OnPreviewNextStill(Action action) { onPreviewNextStill = action; }
		public void OnCancelPreviewStill(Action action) { onCancelPreviewStill = action; }
		public void OnScalePreviewStill(Action action) { onScalePreviewStill = action; }
		public void OnPreviewNextPortraitFace(Action action) { onPreviewNextPortraitFace = action; }
		 public void OnCancelPreviewPortrait(Action action) { onCancelPreviewPortrait = action; }
		public void OnScalePreviewPortrait(Action action) { onScalePreviewPortrait = action; }
		public void OnSwitchVisibleUI(Action action) { onSwitchVisibleUI = action; }

	} // class ExtraAlbumInputController

} // namespace Project.App.Extra
