/*
 * Turns controller buttons and on-screen view clicks into battle commands, and hands each one to a
 * single handler that the owning code registers through the setters at the bottom. Setup wires the
 * scene's card, skill, speed, header, bonus-select, delete and game-over views to those same
 * handler fields, so a click and its button equivalent reach one callback. Each frame, Update
 * polls InputManager with the key map of the current State and runs one branch; None polls
 * nothing. ChangeState switches the branch and the touch blocker together. Handlers are invoked
 * with ?., so an unset slot silently drops the input.
 */
using System;
using Framework;
using Project.Common;
using Project.Data;
using Project.Scene;
using Project.UI;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class BattleInputController : MonoBehaviour
    {
        /// <summary>
        /// Selects which key map Update applies; the tutorial values enable only a few controls
        /// each, listed at their update methods.
        /// </summary>
        public enum State
        {
            None,
            Battle,
            BonusCardSelect,
            Delete,
            TutorialFirstSummon,
            TutorialOverride,
            TutorialSecondSummon,
            TutorialSkill
        }

        /// <summary>
        /// Read-only view of the current state; only ChangeState alters it, which keeps the touch
        /// blocker in step.
        /// </summary>
        public State InputState => state;

        /// <summary>
        /// Source of every view used here, including CardView.SelectCard, which the use and
        /// override paths read at the moment of input.
        /// </summary>
        [SerializeField] private BattleScene scene;

        /// <summary>
        /// Its InputVal is added to the right stick's horizontal axis to form the camera move
        /// amount.
        /// </summary>
        [SerializeField] private CameraSwipeController swipe;

        /// <summary>
        /// Active only while the state is None, inactive in every other state (see ChangeState).
        /// </summary>
        [SerializeField] private GameObject touchBlock;

        /// <summary>
        /// Starts at None, so no buttons are polled until ChangeState is called.
        /// </summary>
        private State state = State.None;

        /// <summary>
        /// Receives the selected card's unit data for summoning; fired by Enter, the use button, or
        /// CardView's own use callback.
        /// </summary>
        private Action<BattleUnitData> onUseCard;

        private Action<BattleUnitData> onActivateAutoOverride;

        /// <summary>
        /// Receives two cards' data; only CardView's own callback fires it, and no button maps to
        /// it.
        /// </summary>
        private Action<BattleUnitData, BattleUnitData> onActivateManualOverride;

        private Action onActivateSkill;

        /// <summary>
        /// True from RB, RT or the speed button, false from LB or LT.
        /// </summary>
        private Action<bool> onChangeBattleSpeed;

        private Action onFullScreen;

        private Action onSwitchUnitDetail;

        private Action onPause;

        /// <summary>
        /// Fed the right stick's vertical axis every Battle frame, including 0 when the stick is
        /// idle.
        /// </summary>
        private Action<float> onZoomCamera;

        private Action<float> onMoveCamera;

        private Action onDiscardBonus;

        /// <summary>
        /// Receives the bonus choice index: the cursor index from Enter, or the index the view
        /// reports when a unit is decided.
        /// </summary>
        private Action<int> onObtainBonus;

        /// <summary>
        /// Receives the unit to delete, either from a clicked card or from DeleteView.SelectUnit.
        /// </summary>
        private Action<UnitData> onDeleteCard;

        private Action onOpenGameMenu;

        private Action onOpenProfile;

        private Action onOpenBattleDeck;

        /// <summary>
        /// Call once, after the scene's views exist. The lambdas read the handler fields when the
        /// click happens, so handlers registered after Setup still receive the clicks.
        /// </summary>
        public void Setup()
        {
            // These view callbacks pass their card through as-is; the null and IsAvailable checks
            // are done only on the button paths below.
            scene.CardView.OnUseCard(card => { onUseCard?.Invoke(card.BattleUnitData); });

            scene.CardView.OnActivateAutoOverride(card => { onActivateAutoOverride?.Invoke(card.BattleUnitData); });

            scene.CardView.OnActivateManualOverride((cardA, cardB) =>
            {
                onActivateManualOverride?.Invoke(cardA.BattleUnitData, cardB.BattleUnitData);
            });

            // Re-reads the selection at click time and ignores the click when no card is selected
            // or the card is not available.
            scene.CardView.OnClickUseButton(() =>
            {
                var card = scene.CardView.SelectCard;

                if (card == null)
                {
                    return;
                }

                if (!card.IsAvailable())
                {
                    return;
                }

                onUseCard?.Invoke(card.BattleUnitData);
            });

            // Same guards as the use button, but it triggers the automatic override on the
            // selected card.
            scene.CardView.OnClickOverrideButton(() =>
            {
                var card = scene.CardView.SelectCard;

                if (card == null)
                {
                    return;
                }

                if (!card.IsAvailable())
                {
                    return;
                }

                onActivateAutoOverride?.Invoke(card.BattleUnitData);
            });

            scene.SkillView.OnClickButton(() => { onActivateSkill?.Invoke(); });

            // The speed button always passes true, like RB and RT.
            scene.SpeedView.OnClickButton(() => { onChangeBattleSpeed?.Invoke(true); });

            // In battle the header menu pauses, while the game-over header menu below opens the
            // game menu instead.
            scene.HeaderView.OnClickMenuButton(() => { onPause?.Invoke(); });

            scene.UnitSelectView.OnDecidedUnit(idx => { onObtainBonus?.Invoke(idx); });

            scene.UnitSelectView.OnDiscard(() => { onDiscardBonus?.Invoke(); });

            scene.DeleteView.OnClickCard(card => { onDeleteCard?.Invoke(card.UnitData); });

            // Uses the view's current selection, so it reaches the same handler as clicking that
            // card.
            scene.DeleteView.OnClickDelete(() => { onDeleteCard?.Invoke(scene.DeleteView.SelectUnit); });

            scene.GameOverHeaderView.OnClickMenuButton(() => { onOpenGameMenu?.Invoke(); });

            scene.GameOverHeaderView.OnClickProfileButton(() => { onOpenProfile?.Invoke(); });

            scene.GameOverHeaderView.OnClickDeckButton(() => { onOpenBattleDeck?.Invoke(); });
        }

        /// <summary>
        /// Runs exactly one state branch per frame; None, and any state without a case, ignores
        /// input.
        /// </summary>
        private void Update()
        {
            switch (state)
            {
                case State.Battle:
                    UpdateBattleState();
                    break;

                case State.BonusCardSelect:
                    UpdateBonusCardSelectState();
                    break;

                case State.Delete:
                    UpdateDeleteState();
                    break;

                case State.TutorialFirstSummon:
                    UpdateTutorialSummonState(false);
                    break;

                case State.TutorialOverride:
                    UpdateTutorialOverrideState();
                    break;

                case State.TutorialSecondSummon:
                    UpdateTutorialSummonState(true);
                    break;

                case State.TutorialSkill:
                    UpdateTutorialSkillState();
                    break;
            }
        }

        /// <summary>
        /// The else-if chain handles at most one button per frame, with Enter taking priority. If
        /// Enter or Y returns early because no usable card is selected, that frame's camera zoom
        /// and move are skipped too.
        /// </summary>
        private void UpdateBattleState()
        {
            //召喚
            if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                var card = scene.CardView.SelectCard;

                if (card == null)
                {
                    return;
                }

                if (!card.IsAvailable())
                {
                    return;
                }

                onUseCard?.Invoke(card.BattleUnitData);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft))
            {
                scene.CardView.MoveLeftCursor();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight))
            {
                scene.CardView.MoveRightCursor();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_RB) ||
                     InputManager.I.GetButtonDown(InputManager.Key.Xbox_RT))
            {
                // RB and RT pass true and LB and LT pass false, so each side of the controller
                // picks one speed direction.
                onChangeBattleSpeed?.Invoke(true);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_LB) ||
                     InputManager.I.GetButtonDown(InputManager.Key.Xbox_LT))
            {
                onChangeBattleSpeed?.Invoke(false);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_X))
            {
                onActivateSkill?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_Y))
            {
                var card = scene.CardView.SelectCard;

                if (card == null)
                {
                    return;
                }

                if (!card.IsAvailable())
                {
                    return;
                }

                // Y applies the automatic override to the selected card, after the same null and
                // availability checks that Enter uses.
                onActivateAutoOverride?.Invoke(card.BattleUnitData);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.R_Stick))
            {
                onFullScreen?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.L_Stick))
            {
                onSwitchUnitDetail?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Pause))
            {
                onPause?.Invoke();
            }

            // Camera input is sent every frame regardless of which button, if any, was pressed.
            onZoomCamera?.Invoke(InputManager.I.GetAxis(InputManager.Key.R_Stick_Vertical));

            // Stick and swipe are summed; for example, a stick value of 0.5 plus a swipe of 0.25
            // sends 0.75.
            onMoveCamera?.Invoke(InputManager.I.GetAxis(InputManager.Key.R_Stick_Horizontal) + swipe.InputVal);
        }

        /// <summary>
        /// Left passes true and right passes false to MoveCursor. Enter claims the card under the
        /// cursor and Y discards the bonus. Here Pause opens the game menu rather than firing
        /// onPause.
        /// </summary>
        private void UpdateBonusCardSelectState()
        {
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
                onObtainBonus?.Invoke(scene.UnitSelectView.CurrentCursorIdx);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_Y))
            {
                onDiscardBonus?.Invoke();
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

        /// <summary>
        /// Enter deletes the view's current selection and X changes the sort order. Up and left
        /// pass true, down and right pass false. Pause again opens the game menu.
        /// </summary>
        private void UpdateDeleteState()
        {
            if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                onDeleteCard?.Invoke(scene.DeleteView.SelectUnit);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_X))
            {
                scene.DeleteView.ChangeSort();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorUp))
            {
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

        /// <summary>
        /// Shared by both summon tutorial steps. The first step passes false, which locks the
        /// cursor so only the preselected card can be summoned with Enter; the second step passes
        /// true and also allows moving left and right.
        /// </summary>
        private void UpdateTutorialSummonState(bool canMoveCursor)
        {
            //召喚
            if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                var card = scene.CardView.SelectCard;

                if (card == null)
                {
                    return;
                }

                if (!card.IsAvailable())
                {
                    return;
                }

                onUseCard?.Invoke(card.BattleUnitData);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft) && canMoveCursor)
            {
                scene.CardView.MoveLeftCursor();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight) && canMoveCursor)
            {
                scene.CardView.MoveRightCursor();
            }
        }

        /// <summary>
        /// Allows only cursor movement and Y for the automatic override; Enter does nothing in this
        /// step.
        /// </summary>
        private void UpdateTutorialOverrideState()
        {
            if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft))
            {
                scene.CardView.MoveLeftCursor();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight))
            {
                scene.CardView.MoveRightCursor();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_Y))
            {
                var card = scene.CardView.SelectCard;

                if (card == null)
                {
                    return;
                }

                if (!card.IsAvailable())
                {
                    return;
                }

                onActivateAutoOverride?.Invoke(card.BattleUnitData);
            }
        }

        /// <summary>
        /// Only X is accepted, and it fires the skill handler.
        /// </summary>
        private void UpdateTutorialSkillState()
        {
            if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_X))
            {
                onActivateSkill?.Invoke();
            }
        }

        /// <summary>
        /// Setting the state also toggles the touch blocker: active for None, inactive for every
        /// other value.
        /// </summary>
        public void ChangeState(State state)
        {
            this.state = state;
            touchBlock.SetActive(state == State.None);
        }

        /// <summary>
        /// Each setter replaces the previous handler rather than adding to it; passing null
        /// disables that input.
        /// </summary>
        public void OnUseCard(Action<BattleUnitData> action)
        {
            onUseCard = action;
        }

        public void OnChangeBattleSpeed(Action<bool> action)
        {
            onChangeBattleSpeed = action;
        }

        public void OnActivateAutoOverride(Action<BattleUnitData> action)
        {
            onActivateAutoOverride = action;
        }

        public void OnActivateManualOverride(Action<BattleUnitData, BattleUnitData> action)
        {
            onActivateManualOverride = action;
        }

        public void OnActivateSkill(Action action)
        {
            onActivateSkill = action;
        }

        public void OnFullScreen(Action action)
        {
            onFullScreen = action;
        }

        public void OnSwitchUnitDetail(Action action)
        {
            onSwitchUnitDetail = action;
        }

        public void OnPause(Action action)
        {
            onPause = action;
        }

        public void OnZoomCamera(Action<float> action)
        {
            onZoomCamera = action;
        }

        public void OnMoveCamera(Action<float> action)
        {
            onMoveCamera = action;
        }

        public void OnDiscardBonus(Action action)
        {
            onDiscardBonus = action;
        }

        public void OnObtainBonus(Action<int> action)
        {
            onObtainBonus = action;
        }

        public void OnDeleteCard(Action<UnitData> action)
        {
            onDeleteCard = action;
        }

        public void OnOpenGameMenu(Action action)
        {
            onOpenGameMenu = action;
        }

        public void OnOpenProfile(Action action)
        {
            onOpenProfile = action;
        }

        public void OnOpenBattleDeck(Action action)
        {
            onOpenBattleDeck = action;
        }
    }
}
