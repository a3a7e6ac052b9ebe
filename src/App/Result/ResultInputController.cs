/*
 * Routes input on the result screens to one callback per screen. ChangeState picks which confirm
 * check Update polls each frame, and Setup wires each view's OK button to the same callback field,
 * so Enter and a click reach the same handler. Each On... method fills a single slot and replaces
 * any earlier action. The Setup lambdas read the fields only when invoked, so callbacks can be
 * registered before or after Setup. The touch blocker is shown in None and PlayingDirecting,
 * hiding the buttons from clicks then.
 */
using Framework;
using Project.Common;
using Project.Scene;
using UnityEngine;
using System;

namespace Project.App.Result
{
    public sealed class ResultInputController : MonoBehaviour
    {
        /// <summary>
        /// None polls no input. PlayingDirecting reacts to any key rather than Enter.
        /// </summary>
        public enum State
        {
            None,
            Result,
            UnlockUnit,
            UnlockContent,
            UnlockChara,
            AllClear,
            PlayingDirecting,
        }

        #region SerializeField

        [SerializeField] private ResultScene scene = null;
        [SerializeField] private GameObject touchBlock = null;

        #endregion

        #region 変数

        private State state;

        private Action onCheckedResult;
        private Action onCheckedUnlockUnit;
        private Action onCheckedUnlockContent;
        private Action onCheckedUnlockChara;
        private Action onCheckedAllClear;
        private Action onPlayingDirectingInput;

        #endregion

        #region イベント登録

        public void Setup()
        {
            // Each lambda reads its field at click time, so a callback registered later is still
            // reached.
            scene.MainView.OnClickOkButton(() => onCheckedResult?.Invoke());
            scene.UnitUnlockView.OnClickOK(() => onCheckedUnlockUnit?.Invoke());
            scene.ContentUnlockView.OnClickOkButton(() => onCheckedUnlockContent?.Invoke());
            scene.CharacterUnlockEvent.OnClickOkButton(() => onCheckedUnlockChara?.Invoke());
            scene.AllClearEvent.OnClickOkButton(() => onCheckedAllClear?.Invoke());
        }

        #endregion

        #region 更新

        private void Update()
        {
            // None has no case, so in that state no key input is read at all.
            switch (state)
            {
                case State.Result:
                    UpdateResultState();
                    break;

                case State.UnlockUnit:
                    UpdateUnlockUnitState();
                    break;

                case State.UnlockContent:
                    UpdateUnlockContentState();
                    break;

                case State.UnlockChara:
                    UpdateUnlockCharaState();
                    break;

                case State.AllClear:
                    UpdateAllClearState();
                    break;

                case State.PlayingDirecting:
                    UpdatePlayingDirecting();
                    break;
            }
        }

        private void UpdateResultState()
        {
            if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                onCheckedResult?.Invoke();
            }
        }

        private void UpdateUnlockUnitState()
        {
            if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                onCheckedUnlockUnit?.Invoke();
            }
        }

        private void UpdateUnlockContentState()
        {
            if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                onCheckedUnlockContent?.Invoke();
            }
        }

        private void UpdateUnlockCharaState()
        {
            if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                onCheckedUnlockChara?.Invoke();
            }
        }

        private void UpdateAllClearState()
        {
            if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                onCheckedAllClear?.Invoke();
            }
        }

        private void UpdatePlayingDirecting()
        {
            if (InputManager.I.GetAnyKeyDown())
            {
                // The state drops to None before the callback runs. If the callback picks a new
                // state, that state is kept, and the same press is not handled again next frame.
                ChangeState(State.None);

                onPlayingDirectingInput?.Invoke();
            }
        }

        #endregion

        #region 公開メソッド

        public void ChangeState(State state)
        {
            this.state = state;
            // For example, ChangeState(Result) hides the blocker so the OK button can be clicked.
            // ChangeState(PlayingDirecting) shows it, so only key presses count.
            touchBlock.SetActive(state == State.None || state == State.PlayingDirecting);
        }

        #endregion

        #region コールバックの登録

        public void OnCheckedResult(Action action)
        {
            // Replaces any earlier action. This single field serves both the Enter path and the OK
            // button path.
            onCheckedResult = action;
        }

        public void OnCheckedUnlockUnit(Action action)
        {
            onCheckedUnlockUnit = action;
        }

        public void OnCheckedUnlockContent(Action action)
        {
            onCheckedUnlockContent = action;
        }

        public void OnCheckedUnlockChara(Action action)
        {
            onCheckedUnlockChara = action;
        }

        public void OnCheckedAllClear(Action action)
        {
            onCheckedAllClear = action;
        }

        public void OnPlayingDirectingInput(Action action)
        {
            onPlayingDirectingInput = action;
        }

        #endregion
    }
}
