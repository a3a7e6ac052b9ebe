/*
 * Forwards menu choices and back requests from the Extra menu to the callbacks set through
 * OnSelectedMenu and OnBack. These can come from clicks on the view or from keys polled in the
 * MenuSelect state. Setup wires the view's click events once, and ChangeState switches key polling
 * and the touch blocker.
 */
using UnityEngine;
using System;
using Project.Common;
using Project.Scene;

namespace Project.App.Extra
{
    /// <summary>
    /// 特典のインプット管理
    /// </summary>
    public sealed class ExtraInputController : MonoBehaviour
    {
        [SerializeField]
        ExtraScene scene = default;

        [SerializeField]
        GameObject touchBlock = default;

        /// <summary>
        /// Has no initializer, so it starts as None and no keys are polled until ChangeState sets
        /// MenuSelect.
        /// </summary>
        private State state;
        private Action<Project.UI.ExtraView.Menu> onSelectedMenu = default;
        private Action onBack = default;

        /// <summary>
        /// 状態
        /// </summary>
        public enum State
        {
            None,
            MenuSelect,
        }

        public void Setup()
        {
            // メニューを選択したら
            scene.ExtraView.OnSelectedMenu((Project.UI.ExtraView.Menu menu) =>
            {
                onSelectedMenu?.Invoke(menu);
            });

            scene.ExtraView.OnClickBackButton(() => 
            {
                onBack?.Invoke();
            });
        }

        private void Update()
        {
            switch (state)
            {
                case State.MenuSelect:
                    UpdateMenuSelectState();
                    break;
            }
        }

        /// <summary>
        /// メニューセレクト状態
        /// </summary>
        private void UpdateMenuSelectState()
        {
            // The else-if chain handles at most one key per frame, checked in this order: up,
            // down, Enter, Cancel.
            if (InputManager.I.GetButtonDown(InputManager.Key.CursorUp))
            {
                scene.ExtraView.MoveVerticalCursor(true);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorDown))
            {
                scene.ExtraView.MoveVerticalCursor(false);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                // Enter reports the menu the view currently has selected, through the same
                // callback a click uses.
                onSelectedMenu?.Invoke(scene.ExtraView.SelectMenu);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Cancel))
            {
                onBack?.Invoke();
            }
        }

        /// <summary>
        /// ステートの変更
        /// </summary>
        public void ChangeState(State state)
        {
            this.state = state;
            // The blocker is active only in None. It keeps its scene state until the first
            // ChangeState call.
            touchBlock.SetActive(state == State.None);
        }

        public void OnSelectedMenu(Action<Project.UI.ExtraView.Menu> action)
        {
            onSelectedMenu = action;
        }

        public void OnBack(Action action)
        {
            onBack = action;
        }
    }
}
