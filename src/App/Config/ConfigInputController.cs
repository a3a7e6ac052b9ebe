/*
 * Routes controller input on the config screen to its four pages: System, Sound, Guide and Help.
 * ChangeState picks the handler that Update calls each frame and toggles touchBlock; in None no
 * keys are polled. Every handler checks keys in a fixed priority and returns after the first
 * match, so Cancel beats page flips, which beat cursor moves. On the System and Sound pages,
 * left/right presses also start a coroutine that plays a click on press and, if that sound has
 * ended, again on release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;
using Project.Common;
using Project.Db;
using Project.Scene;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Project.App.Config
{
	
	/// <summary>
	/// コンフィグ画面の入力制御クラス
	/// </summary>
	public sealed class ConfigInputController : MonoBehaviour
	{
		[SerializeField] private ConfigScene scene = null;
		[SerializeField] private GameObject touchBlock = null;

		private Action onBack = null;

		public enum State
		{
			None   ,
			System ,
			Sound  ,
			Guide  ,
			Help   ,
		}
		private State       state           = State.None;
		/// <summary>
		/// Key whose press-sound coroutine is running. Cancel serves as "none" because only
		/// CursorLeft and CursorRight are ever passed.
		/// </summary>
		private InputManager.Key currentUseKey = InputManager.Key.Cancel;

		/// <summary>
		/// Seconds left of the last press sound, counted down in Update with unscaled time so a
		/// zero time scale does not stall it.
		/// </summary>
		private float currentSEDuration = 0.0f;

		/// <summary>
		/// セットアップ
		/// </summary>
		public void Setup()
		{
			scene.MainView.OnClickBackButton(() => onBack?.Invoke());
		}

		void Update()
		{
			// 入力待ちの処理
			switch (state)
			{
			    case State.System: UpdateSystemState(); break;
			    case State.Sound:  UpdateSoundState();  break;
			    case State.Guide:  UpdateGuideState();  break;
			    case State.Help:   UpdateHelpState();   break;
			}

			// This runs after the state handler, so a duration set by a coroutine started this
			// frame begins counting down on the same frame.
			if (currentSEDuration > 0.0f)
			{
				currentSEDuration -= Time.unscaledDeltaTime;
			}
		}

		private void UpdateSystemState()
		{
			// 戻る
			if (InputManager.I.GetButtonDown(InputManager.Key.Cancel))
			{
				onBack?.Invoke();
				return;
			}

			// 前ページへ
			if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_LB) || InputManager.I.GetButtonDown(InputManager.Key.Xbox_LT))
			{
				// Either left shoulder or trigger flips to the previous page; the right pair below
				// flips forward, the same on every page.
				scene.MainView.ChangePrevPage();
				return;
			}

			// 次ページへ
			if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_RB) || InputManager.I.GetButtonDown(InputManager.Key.Xbox_RT))
			{
				scene.MainView.ChangeNextPage();
				return;
			}

			// アイテム上移動
			if (InputManager.I.GetButtonDown(InputManager.Key.CursorUp))
			{
				scene.MainView.SystemView.MoveCursor(true);
				return;
			}

			// アイテム下移動
			if (InputManager.I.GetButtonDown(InputManager.Key.CursorDown))
			{
				scene.MainView.SystemView.MoveCursor(false);
				return;
			}

			// 音量サブ押し
			if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft))
			{
				// GetButtonDown is checked before GetButton, so the first frame of a press calls
				// Sub/AddValueSelectMenu with false and later held frames call it with true.
				scene.MainView.SystemView.SubValueSelectMenu(false);
				// The coroutine runs to its first wait right away, then waits for this key's
				// release in the background while this handler returns.
				StartCoroutine(PlaySEInputPressAndRelease(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1), InputManager.Key.CursorLeft));
				return;
			}

			// 音量アドオン押し
			if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight))
			{
				scene.MainView.SystemView.AddValueSelectMenu(false);
				StartCoroutine(PlaySEInputPressAndRelease(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1), InputManager.Key.CursorRight));
				return;
			}

			// 音量サブ押しっぱなし
			if (InputManager.I.GetButton(InputManager.Key.CursorLeft))
			{
				scene.MainView.SystemView.SubValueSelectMenu(true);
				return;
			}

			// 音量アド押し
			if (InputManager.I.GetButton(InputManager.Key.CursorRight))
			{
				scene.MainView.SystemView.AddValueSelectMenu(true);
				return;
			}
		}

		/// <summary>
		/// Same key layout and priority as the System page, applied to SoundView.
		/// </summary>
		private void UpdateSoundState()
		{
			// 戻る
			if (InputManager.I.GetButtonDown(InputManager.Key.Cancel))
			{
				onBack?.Invoke();
				return;
			}

			// 前ページへ
			if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_LB) || InputManager.I.GetButtonDown(InputManager.Key.Xbox_LT))
			{
				scene.MainView.ChangePrevPage();
				return;
			}

			// 次ページへ
			if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_RB) || InputManager.I.GetButtonDown(InputManager.Key.Xbox_RT))
			{
				scene.MainView.ChangeNextPage();
				return;
			}

			// アイテム上移動
			if (InputManager.I.GetButtonDown(InputManager.Key.CursorUp))
			{
				scene.MainView.SoundView.MoveCursor(true);
				return;
			}

			// アイテム下移動
			if (InputManager.I.GetButtonDown(InputManager.Key.CursorDown))
			{
				scene.MainView.SoundView.MoveCursor(false);
				return;
			}

			// 音量サブ押し
			if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft))
			{
				scene.MainView.SoundView.SubValueSelectMenu(false);
				StartCoroutine(PlaySEInputPressAndRelease(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1), InputManager.Key.CursorLeft));
				return;
			}

			// 音量アドオン押し
			if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight))
			{
				scene.MainView.SoundView.AddValueSelectMenu(false);
				StartCoroutine(PlaySEInputPressAndRelease(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1), InputManager.Key.CursorRight));
				return;
			}

			// 音量サブ押しっぱなし
			if (InputManager.I.GetButton(InputManager.Key.CursorLeft))
			{
				scene.MainView.SoundView.SubValueSelectMenu(true);
				return;
			}

			// 音量アドオン押しっぱなし
			if (InputManager.I.GetButton(InputManager.Key.CursorRight))
			{
				scene.MainView.SoundView.AddValueSelectMenu(true);
				return;
			}
		}

		private void UpdateGuideState()
		{
			// 戻る
			if (InputManager.I.GetButtonDown(InputManager.Key.Cancel))
			{
				onBack?.Invoke();
				return;
			}

			// 前ページへ
			if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_LB) || InputManager.I.GetButtonDown(InputManager.Key.Xbox_LT))
			{
				scene.MainView.ChangePrevPage();
				return;
			}

			// 次ページへ
			if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_RB) || InputManager.I.GetButtonDown(InputManager.Key.Xbox_RT))
			{
				scene.MainView.ChangeNextPage();
				return;
			}
				
			// 前ページへ
			if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft))
			{
				// On the Guide page left/right turn guide pages rather than change values, and
				// up/down is not handled.
				scene.MainView.GuideView.OpenPrevPage();
				return;
			}

			// 次ページへ
			if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight))
			{
				scene.MainView.GuideView.OpenNextPage();
				return;
			}
		}

		private void UpdateHelpState()
		{
			// 戻る
			if (InputManager.I.GetButtonDown(InputManager.Key.Cancel))
			{
				onBack?.Invoke();
				return;
			}

			// 前ページへ
			if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_LB) || InputManager.I.GetButtonDown(InputManager.Key.Xbox_LT))
			{
				scene.MainView.ChangePrevPage();
				return;
			}
				
			// 次ページへ
			if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_RB) || InputManager.I.GetButtonDown(InputManager.Key.Xbox_RT))
			{
				scene.MainView.ChangeNextPage();
				return;
			}

			// カーソル上
			if (InputManager.I.GetButtonDown(InputManager.Key.CursorUp))
			{
				scene.MainView.HelpView.MoveCursor(true);
				return;
			}

			// カーソル下
			if (InputManager.I.GetButtonDown(InputManager.Key.CursorDown))
			{
				scene.MainView.HelpView.MoveCursor(false);
				return;
			}

			// 前ページへ
			if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft))
			{
				// Help also handles up/down cursor moves, and its left/right turn pages within
				// HelpView.
				scene.MainView.HelpView.OpenPrevPage();
				return;
			}

			// 次ページへ
			if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight))
			{
				scene.MainView.HelpView.OpenNextPage();
				return;
			}
		}

		/// <summary>
		/// ステートを変更する
		/// </summary>
		public void ChangeState(State state)
		{
			this.state = state;
			// touchBlock is active only in None and inactive on every page state.
			touchBlock.SetActive(state == State.None);
		}

		/// <summary>
		/// 戻る時のコールバックを設定する
		/// </summary>
		public void OnBack(Action action)
		{
			onBack = action;
		}

		/// <summary>
		/// A call for the key already in use ends at once without sound.
		/// </summary>
		private IEnumerator PlaySEInputPressAndRelease(int rid, InputManager.Key key)
		{
			if (key == currentUseKey)
			{
				yield break;
			}

			SoundManager.I.PlayOnShotSe(rid);
			AudioClip audioClip = SoundManager.I.GetSeAudioClip(rid);
			// The clip length seeds the countdown that Update lowers each frame, so at release it
			// tells whether the press sound has finished.
			currentSEDuration = audioClip.length;
			currentUseKey     = key;

			// 押下が終わるまで待つ
			while (!InputManager.I.GetButtonUp(key))
			{
				yield return null;
			}

			// SEが終了していたら再生する
			if (currentSEDuration <= 0.0f)
			{
				// For example, a 0.3 s clip and a 1 s hold leave the duration below zero, so the
				// click plays again; a tap released at 0.1 s plays only once.
				SoundManager.I.PlayOnShotSe(rid);
			}

			// Resetting to Cancel and zero frees the guard for the next press.
			currentUseKey     = InputManager.Key.Cancel;
			currentSEDuration = 0.0f;
		}
	}
}
