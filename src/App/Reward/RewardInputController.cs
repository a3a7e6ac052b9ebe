/*
 * Translates reward-scene input into callbacks. Setup hooks the header buttons, reward list, unit
 * select view and delete view to the callback fields. Update polls keys for the current State, so
 * clicks and keys reach the same handlers. ChangeState sets the State. None and CardSelect have no
 * Update branch, and only None shows the touch blocker, so in CardSelect clicks still work while
 * keys do nothing. Each On... method replaces the single registered callback.
 */
using Framework;
using Project.Common;
using Project.Data;
using Project.Scene;
using Project.UI;
using System;
using UnityEngine;

namespace Project.App.Reward
{
    /// <summary>
    /// リワードシーンのユーザー入力制御クラス
    /// </summary>
    public sealed class RewardInputController : MonoBehaviour
    {
        public enum State
        {
            None,
            RewardSelect,
            CardSelect,
            UnitSelect,
            Delete,
        }

        #region SerializeField

        [SerializeField] private RewardScene scene = null;
        [SerializeField] private GameObject touchBlock = null;

        #endregion

        #region 変数

        private State state;

        private Action<int> onSelectedReward;
        private Action<RewardData> onDiscardReward;
        private Action<RewardData, int> onObtainUnit;
        private Action<UnitData> onDeleteCard;
        private Action onOpenProfile;
        private Action onOpenBattleDeck;
        private Action onOpenGameMenu;

        #endregion

        #region プロパティ

        /// <summary>
        /// Read-only view of the state set by ChangeState.
        /// </summary>
        public State InputState => state;

        #endregion

        #region イベントの登録

        public void Setup()
        {
            scene.HeaderView.OnClickMenuButton(() => onOpenGameMenu?.Invoke());
            scene.HeaderView.OnClickProfileButton(() => onOpenProfile?.Invoke());
            scene.HeaderView.OnClickDeckButton(() => onOpenBattleDeck?.Invoke());

            // The Enter path passes ListView.SelectButtonID to this same callback, so both routes
            // deliver the list's button ID.
            scene.ListView.OnSelectedButton(id => onSelectedReward?.Invoke(id));

            // The reward is read from the view at click time, paired with the index chosen on the
            // view.
            scene.UnitSelectView.OnDecidedUnit(idx => onObtainUnit?.Invoke(scene.UnitSelectView.RewardData, idx));
            scene.UnitSelectView.OnDiscard(() => onDiscardReward?.Invoke(scene.UnitSelectView.RewardData));

            // Clicking a card passes that card's unit. The delete button passes the view's current
            // selection, which is the same value the Enter key sends.
            scene.DeleteView.OnClickCard(card => onDeleteCard?.Invoke(card.UnitData));
            scene.DeleteView.OnClickDelete(() => onDeleteCard?.Invoke(scene.DeleteView.SelectUnit));
        }

        #endregion

        #region 更新文

        private void Update()
        {
            // None and CardSelect have no case, so keys are ignored in those states.
            switch (state)
            {
                case State.RewardSelect:
                    UpdateRewardSelectState();
                    break;

                case State.UnitSelect:
                    UpdateUnitSelectState();
                    break;

                case State.Delete:
                    UpdateDeleteState();
                    break;
            }
        }

        private void UpdateRewardSelectState()
        {
            // This is an else-if chain, so at most one action runs per frame. If Enter and
            // CursorDown are pressed together, only the selection fires.
            if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                onSelectedReward?.Invoke(scene.ListView.SelectButtonID);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorUp))
            {
                scene.ListView.MoveCursor(true);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorDown))
            {
                scene.ListView.MoveCursor(false);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Profile))
            {
                onOpenProfile?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.BattleDeck))
            {
                onOpenBattleDeck?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Pause))
            {
                onOpenGameMenu?.Invoke();
            }
        }

        private void UpdateUnitSelectState()
        {
            // Left passes true and Right passes false to MoveCursor.
            if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft))
            {
                scene.UnitSelectView.MoveCursor(true);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight))
            {
                scene.UnitSelectView.MoveCursor(false);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                // Sends the cursor index, matching the index a click delivers through
                // OnDecidedUnit.
                onObtainUnit?.Invoke(scene.UnitSelectView.RewardData, scene.UnitSelectView.CurrentCursorIdx);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_Y))
            {
                // The Y button discards the reward shown in the view instead of taking a unit.
                onDiscardReward?.Invoke(scene.UnitSelectView.RewardData);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Profile))
            {
                onOpenProfile?.Invoke();
                return;
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.BattleDeck))
            {
                onOpenBattleDeck?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Pause))
            {
                onOpenGameMenu?.Invoke();
            }

        }

        private void UpdateDeleteState()
        {
            if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                // Enter deletes the view's current selection, the same unit the delete button
                // sends.
                onDeleteCard?.Invoke(scene.DeleteView.SelectUnit);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_X))
            {
                // X cycles the card sort order without leaving the state.
                scene.DeleteView.ChangeSort();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Profile))
            {
                onOpenProfile?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.BattleDeck))
            {
                onOpenBattleDeck?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Pause))
            {
                onOpenGameMenu?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorUp))
            {
                // Cursor keys come last in the chain, so menu keys and Enter take priority in the
                // same frame.
                scene.DeleteView.MoveVerticalCursor(true);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorDown))
            {
                scene.DeleteView.MoveVerticalCursor(false);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft))
            {
                scene.DeleteView.MoveHorizontalCursor(true);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight))
            {
                scene.DeleteView.MoveHorizontalCursor(false);
            }
        }

        #endregion

        public void ChangeState(State state)
        {
            this.state = state;
            // Only None blocks touches. Every other state, including CardSelect, leaves the views
            // clickable.
            touchBlock.SetActive(state == State.None);
        }

        #region イベント登録

        public void OnSelectedReward(Action<int> action)
        {
            // Single slot: a later registration replaces the earlier one. The same holds for each
            // method below.
            onSelectedReward = action;
        }

        public void OnDiscardReward(Action<RewardData> action)
        {
            onDiscardReward = action;
        }

        public void OnObtainUnit(Action<RewardData, int> action)
        {
            onObtainUnit = action;
        }

        public void OnDeleteCard(Action<UnitData> action)
        {
            onDeleteCard = action;
        }

        public void OnOpenProfile(Action action)
        {
            onOpenProfile = action;
        }

        public void OnOpenBattleDeck(Action action)
        {
            onOpenBattleDeck = action;
        }

        public void OnOpenGameMenu(Action action)
        {
            onOpenGameMenu = action;
        }

        #endregion
    }
}
