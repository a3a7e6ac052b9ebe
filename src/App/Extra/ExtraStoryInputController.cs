/*
 * Handles input for the story list. Clicks and keys in StorySelect report a story button ID
 * through OnSelectedStory. Cancel or the header back button reports OnBack, and the shoulder
 * buttons or triggers move the header cursor. Setup wires the view events once, and ChangeState
 * sets which state is polled and shows the touch blocker only in None.
 */
using UnityEngine;
using System;
using Project.Common;
using Project.Scene;

namespace Project.App.Extra
{
    /// <summary>
    /// 特典・Storyのインプット管理
    /// </summary>
    public sealed class ExtraStoryInputController : MonoBehaviour
    {
        [SerializeField]
        ExtraStoryScene scene = default;

        [SerializeField]
        GameObject touchBlock = default;

        private State state = State.None;
        private Action onBack = default;
        private Action<int> onSelectedStory = default;

        /// <summary>
        /// 状態
        /// </summary>
        public enum State
        {
            None,
            StorySelect,
        }

        public void Setup()
        {
            // 選択したら
            scene.StoryView.OnSelectedButton((int id) =>
            {
                // A click passes the button's own ID, while Enter below passes the view's
                // SelectButtonID.
                onSelectedStory?.Invoke(id);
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
                case State.StorySelect:
                    UpdateStorySelectState();
                    break;
            }
        }

        /// <summary>
        /// ストーリー選択状態
        /// </summary>
        private void UpdateStorySelectState()
        {
            // One key is handled per frame: the list cursor, Enter and Cancel are checked before
            // the header shoulder keys.
            if (InputManager.I.GetButtonDown(InputManager.Key.CursorUp))
            {
                scene.StoryView.MoveCursor(true);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorDown))
            {
                scene.StoryView.MoveCursor(false);
            }

            else if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                onSelectedStory?.Invoke(scene.StoryView.SelectButtonID);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Cancel))
            {
                onBack?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_RB) || InputManager.I.GetButtonDown(InputManager.Key.Xbox_RT))
            {
                // Right side keys pass false and left side keys pass true, as on the other Extra
                // screens.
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

        public void OnSelectedStory(Action<int> action)
        {
            onSelectedStory = action;
        }
    }
}
