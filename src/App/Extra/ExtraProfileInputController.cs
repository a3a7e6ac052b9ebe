/*
 * Sends back requests from the header button or the Cancel key to the OnBack callback. In the
 * CharaSelect state it also moves the header cursor with the shoulder buttons and triggers. Setup
 * wires the button once, and ChangeState controls polling and the touch blocker.
 */
using UnityEngine;
using System;
using Project.Common;
using Project.Scene;

namespace Project.App.Extra
{
    /// <summary>
    /// 特典・ExtraProfileのインプット管理
    /// </summary>
    public sealed class ExtraProfileInputController : MonoBehaviour
    {
        [SerializeField]
        ExtraProfileScene scene = default;

        [SerializeField]
        GameObject touchBlock = default;

        private State state = State.None;
        private Action onBack = default;

        /// <summary>
        /// 状態
        /// </summary>
        public enum State
        {
            None,
            CharaSelect,
        }

        public void Setup()
        {
            // 戻るボタンを押したら
            scene.HeaderView.OnClickBackButton(() => 
            {
                onBack?.Invoke();
            });
        }

        private void Update()
        {
            switch (state)
            {
                case State.CharaSelect:
                    UpdateCharaSelectState();
                    break;
            }
        }

        /// <summary>
        /// キャラ選択状態
        /// </summary>
        private void UpdateCharaSelectState()
        {
            // Cancel takes priority over the shoulder keys when both are pressed on the same
            // frame.
            if (InputManager.I.GetButtonDown(InputManager.Key.Cancel))
            {
                onBack?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_RB) || InputManager.I.GetButtonDown(InputManager.Key.Xbox_RT))
            {
                // The right shoulder button or trigger passes false to MoveCursor, and the left
                // side passes true.
                scene.HeaderView.MoveCursor(false);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_LB) || InputManager.I.GetButtonDown(InputManager.Key.Xbox_LT))
            {
                scene.HeaderView.MoveCursor(true);
            }
        }

        /// <summary>
        /// ステートの変更
        /// </summary>
        public void ChangeState(State state)
        {
            this.state = state;
            // The blocker is active only while the state is None.
            touchBlock.SetActive(state == State.None);
        }

        public void OnBack(Action action)
        {
            onBack = action;
        }
    }
}
