/*
 * Handles input for the voice list. Clicks and keys in VoiceSelect report a voice button ID
 * through OnSelectedVoice. Cancel or the header back button reports OnBack, and the shoulder
 * buttons or triggers move the header cursor. Setup wires the view events once, and ChangeState
 * picks the polled state and shows the touch blocker only in None.
 */
using UnityEngine;
using System;
using Project.Common;
using Project.Scene;

namespace Project.App.Extra
{
    /// <summary>
    /// 特典・Voiceのインプット管理
    /// </summary>
    public sealed class ExtraVoiceInputController : MonoBehaviour
    {
        [SerializeField]
        ExtraVoiceScene scene = default;

        [SerializeField]
        GameObject touchBlock = default;

        /// <summary>
        /// Has no initializer, so it starts as None and polling waits for ChangeState(VoiceSelect).
        /// </summary>
        private State state;
        private Action onBack = default;
        private Action<int> onSelectedVoice = default;

        /// <summary>
        /// 状態
        /// </summary>
        public enum State
        {
            None,
            VoiceSelect,
        }

        public void Setup()
        {
            // ボタンを選択したら
            scene.VoiceView.OnSelectedButton((int id) =>
            {
                // A click reports the button's own ID, and Enter reports the view's
                // SelectButtonID.
                onSelectedVoice?.Invoke(id);
            });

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
                case State.VoiceSelect:
                    UpdateVoiceSelectState();
                    break;
            }
        }

        /// <summary>
        /// ボイス選択状態
        /// </summary>
        private void UpdateVoiceSelectState()
        {
            // Only the first pressed key, in this order, is handled each frame.
            if (InputManager.I.GetButtonDown(InputManager.Key.CursorUp))
            {
                scene.VoiceView.MoveCursor(true);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorDown))
            {
                scene.VoiceView.MoveCursor(false);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                onSelectedVoice?.Invoke(scene.VoiceView.SelectButtonID);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Cancel))
            {
                onBack?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_RB) || InputManager.I.GetButtonDown(InputManager.Key.Xbox_RT))
            {
                // Right side keys pass false and left side keys pass true to the header cursor.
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

        public void OnSelectedVoice(Action<int> action)
        {
            onSelectedVoice = action;
        }
    }
}
