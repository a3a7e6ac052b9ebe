/*
 * Collects sound screen input and reports a chosen button ID through OnSelectedSound or a back
 * request through OnBack. Input comes from clicks on the sound view and from keys polled in
 * SoundSelect. Cursor keys move the view's selection on both axes. Setup wires the view events
 * once, and ChangeState switches polling and the touch blocker.
 */
using UnityEngine;
using System;
using Project.Common;
using Project.Scene;

namespace Project.App.Extra
{
    /// <summary>
    /// 特典・Soundのインプット管理
    /// </summary>
    public sealed class ExtraSoundInputController : MonoBehaviour
    {
        [SerializeField]
        ExtraSoundScene scene = default;

        [SerializeField]
        GameObject touchBlock = default;

        /// <summary>
        /// Has no initializer, so the default None applies and keys are ignored until
        /// ChangeState(SoundSelect).
        /// </summary>
        private State state;
        private Action<int> onSelectedSound = default;
        private Action onBack = default;

        /// <summary>
        /// 状態
        /// </summary>
        public enum State
        {
            None,
            SoundSelect,
        }

        public void Setup()
        {
            // ボタンを選択したら
            scene.SoundView.OnSelectedButton((int id) =>
            {
                // A click passes the clicked button's ID, and Enter passes SelectButtonID, so both
                // paths report the same kind of ID.
                onSelectedSound?.Invoke(id);
            });

            // 戻るボタンを押したら
            scene.SoundView.OnClickBackButton(() =>
            {
                onBack?.Invoke();
            });
        }

        private void Update()
        {
            switch (state)
            {
                case State.SoundSelect:
                    UpdateSoundSelectState();
                    break;
            }
        }

        /// <summary>
        /// サウンド選択状態
        /// </summary>
        private void UpdateSoundSelectState()
        {
            // Only the first matching key in this chain is handled each frame.
            if(InputManager.I.GetButtonDown(InputManager.Key.CursorUp))
            {
                scene.SoundView.MoveVerticalCursor(true);
            }
            else if(InputManager.I.GetButtonDown(InputManager.Key.CursorDown))
            {
                scene.SoundView.MoveVerticalCursor(false);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft))
            {
                // Left passes false and right passes true to MoveHorizontalCursor.
                scene.SoundView.MoveHorizontalCursor(false);
            }
            else if(InputManager.I.GetButtonDown(InputManager.Key.CursorRight))
            {
                scene.SoundView.MoveHorizontalCursor(true);
            }
            // Enterを押したら
            else if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                onSelectedSound?.Invoke(scene.SoundView.SelectButtonID);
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
            // The blocker is active only in None.
            touchBlock.SetActive(state == State.None);
        }

        public void OnBack(Action action)
        {
            onBack = action;
        }

        public void OnSelectedSound(Action<int> action)
        {
            onSelectedSound = action;
        }
    }
}
