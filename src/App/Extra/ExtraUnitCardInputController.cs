/*
 * Drives the unit card screen in two modes, a card grid and a unit detail view. Clicks from both
 * views, and keys polled per state, become callbacks for: going back, selecting a unit, closing
 * the detail, next or previous unit, and changing the unit animation. The owner sets these through
 * the On... methods and switches modes with ChangeState, which also shows the touch blocker only
 * in None. Setup must run once to wire the view events.
 */
using UnityEngine;
using System;
using Project.Common;
using Project.Scene;

namespace Project.App.Extra
{
    /// <summary>
    /// 特典・Unitのインプット管理
    /// </summary>
    public sealed class ExtraUnitCardInputController : MonoBehaviour
    {
        [SerializeField]
        ExtraUnitCardScene scene = default;

        [SerializeField]
        GameObject touchBlock = default;

        private State state = State.None;
        private Action onBack = default;
        /// <summary>
        /// Receives the chosen card's unit data, either from a click or from the grid's current
        /// selection on Enter.
        /// </summary>
        private Action<Data.UnitData> onSelectedUnit = default;
        private Action onCloseDetail = default;
        private Action onChangeUnitAnime = default;
        private Action onDetailNextUnit = default;
        private Action onDetailPrevUnit = default;

        /// <summary>
        /// 状態
        /// </summary>
        public enum State
        {
            None,
            CardSelect,
            UnitDetail,
        }

        public void Setup()
        {
            // 戻るボタンを押したら
            scene.CardView.OnClickBackButton(() =>
            {
                // The shared back button is ignored in None and closes the detail while it is
                // open, so from the detail view it never leaves the screen.
                if (state == State.None)
                {
                    return;
                }

                if (state == State.UnitDetail)
                {
                    onCloseDetail?.Invoke();
                }
                else
                {
                    onBack?.Invoke();
                }
            });

            // カードを選択したら
            scene.CardView.OnClickCard((UI.SimpleUnitCard card) =>
            {
                // Passes the clicked card's own unit data, not the grid's selected one.
                onSelectedUnit?.Invoke(card.UnitData);
            });

            // 詳細画面を閉じる場合
            scene.DetailView.OnClickClose(() =>
            {
                onCloseDetail?.Invoke();
            });

            // The detail view's left and right buttons map to previous and next unit, the same as
            // the cursor keys in UnitDetail.
            scene.DetailView.OnClickLeft(() =>
            {
                onDetailPrevUnit?.Invoke();
            });

            scene.DetailView.OnClickRight(() =>
            {
                onDetailNextUnit?.Invoke();
            });

            scene.DetailView.OnClickUnitTouch(() =>
            {
                onChangeUnitAnime?.Invoke();
            });
        }

        /// <summary>
        /// Only one state's keys are read per frame, and None reads none.
        /// </summary>
        private void Update()
        {
            switch (state)
            {
                case State.CardSelect:
                    UpdateCardSelectState();
                    break;
                case State.UnitDetail:
                    UpdateUnitDetailState();
                    break;
            }
        }

        /// <summary>
        /// カードセレクト状態
        /// </summary>
        private void UpdateCardSelectState()
        {
            if (InputManager.I.GetButtonDown(InputManager.Key.CursorUp))
            {
                scene.CardView.MoveVerticalCursor(true);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorDown))
            {
                scene.CardView.MoveVerticalCursor(false);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft))
            {
                // Left passes true and right passes false to MoveHorizontalCursor.
                scene.CardView.MoveHorizontalCursor(true);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight))
            {
                scene.CardView.MoveHorizontalCursor(false);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_X))
            {
                // X calls the grid's ChangeSort. Because it comes earlier in the chain, it takes
                // priority over Enter and Cancel on the same frame.
                scene.CardView.ChangeSort();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                onSelectedUnit?.Invoke(scene.CardView.SelectUnitData);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Cancel))
            {
                onBack?.Invoke();
            }
        }

        /// <summary>
        /// ユニット詳細状態
        /// </summary>
        private void UpdateUnitDetailState()
        {
            if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft))
            {
                onDetailPrevUnit?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight))
            {
                onDetailNextUnit?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                // In the detail view, Enter switches the animation, the same as touching the unit.
                onChangeUnitAnime?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Cancel))
            {
                // Cancel closes the detail instead of leaving the screen.
                onCloseDetail?.Invoke();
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

        public void OnSelectedUnit(Action<Data.UnitData> action)
        {
            onSelectedUnit = action;
        }

        public void OnCloseDetail(Action action)
        {
            onCloseDetail = action;
        }

        public void OnChangeUnitAnime(Action action)
        {
            onChangeUnitAnime = action;
        }

        public void OnDetailNextUnit(Action action)
        {
            onDetailNextUnit = action;
        }

        public void OnDetailPrevUnit(Action action)
        {
            onDetailPrevUnit = action;
        }
    }
}
