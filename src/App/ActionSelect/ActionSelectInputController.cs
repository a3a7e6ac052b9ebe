/*
 * Routes player input on the action-select screen to handlers registered from outside, choosing
 * what to read from the current State. Setup wires the header, card and deck view buttons to the
 * same callback fields that keyboard and pad input use. Those clicks and key presses therefore
 * reach one handler per action. The click lambdas read the fields when they fire, so a handler
 * registered after Setup still takes effect. Update polls InputManager every frame and dispatches
 * on state. ChangeState switches the mode and turns on touchBlock only while the state is None.
 */
using System;
using UnityEngine;
using Framework;
using Project.UI;
using Project.Scene;
using Project.Common;
using Project.Db;
using Project.Data;
using Project.App.Battle;

namespace Project.App.ActionSelect
{
    public sealed class ActionSelectInputController : MonoBehaviour
    {
        /// <summary>
        /// None stops all polling. TutorialCharacterSelectBefore reuses the card-select-before
        /// handling but lets only Enter act.
        /// </summary>
        public enum State
        {
            None,
            CardSelectBefore,
            CardSelectAfter,
            Deck,
            TutorialCharacterSelectBefore,
        }

        /// <summary>
        /// Multipliers for the stick axis and the swipe value; the two products are summed into one
        /// camera move per frame.
        /// </summary>
        [SerializeField] private float cameraMoveStickSpeed = 2f;
        [SerializeField] private float cameraMoveSwipeSpeed = 2f;
        [SerializeField] private ActionSelectScene scene;
        [SerializeField] private CameraSwipeController swipe;
        /// <summary>
        /// Activated by ChangeState exactly when the state becomes None, and deactivated for every
        /// other state.
        /// </summary>
        [SerializeField] private GameObject touchBlock;

        public State InputState
        {
            get { return state; }
        }

        private State state;

        /// <summary>
        /// Each field holds at most one handler: the matching On* setter replaces any earlier one
        /// rather than adding to it.
        /// </summary>
        private Action<int, StrategyCard> onDecidedCard;
        private Action<int, StrategyCard> onUseCard;
        private Action onCancelCard;
        private Action onOpenDeck;
        private Action onCloseDeck;
        private Action onOpenProfile;
        private Action onOpenBattleDeck;
        private Action onOpenGameMenu;
        private Action<float> onMoveCamera;
        private Action onResetCamera;

        /// <summary>
        /// Must run once the scene views exist. The lambdas capture the fields, not their current
        /// values, so the On* setters may be called before or after this.
        /// </summary>
        public void Setup()
        {
            scene.HeaderView.OnClickMenuButton(() => onOpenGameMenu?.Invoke());
            scene.HeaderView.OnClickProfileButton(() => onOpenProfile?.Invoke());
            scene.HeaderView.OnClickDeckButton(() => onOpenBattleDeck?.Invoke());
            scene.CardView.OnDecidedCard((idx, card) => onDecidedCard(idx, card));
            scene.CardView.OnClickDeck(() => onOpenDeck?.Invoke());
            // The OK button passes the index and card selected at click time, not at Setup time.
            scene.CardView.OnClickOk(() => onUseCard?.Invoke(scene.CardView.SelectCardIdx, scene.CardView.SelectCard));
            scene.DeckView.OnClickClose(() => onCloseDeck?.Invoke());
        }

        private void Update()
        {
            switch (state)
            {
                // Returns before any polling, so nothing moves the camera, resets it or fires a
                // callback in this state.
                case State.None:
                    return;
                case State.CardSelectBefore:
                    UpdateCardSelectBeforeState(false);
                    break;
                case State.CardSelectAfter:
                    UpdateCardSelectAfterState();
                    break;
                case State.Deck:
                    UpdateDeckState();
                    break;
                case State.TutorialCharacterSelectBefore:
                    UpdateCardSelectBeforeState(true);
                    break;
            }
        }

        /// <summary>
        /// The else-if chain handles at most one button per frame, in this order, with Enter first.
        /// In tutorial mode the other branches still match their keys but do nothing, so only Enter
        /// can act. The camera part below runs every frame whatever button was pressed.
        /// </summary>
        private void UpdateCardSelectBeforeState(bool isTutorial)
        {
            if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
                onDecidedCard?.Invoke(scene.CardView.SelectCardIdx, scene.CardView.SelectCard);
            else if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_X))
            {
                if (!isTutorial)
                    onOpenDeck?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft))
            {
                if (!isTutorial)
                    scene.CardView.SelectPrevCard();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight))
            {
                if (!isTutorial)
                    scene.CardView.SelectNextCard();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Profile))
            {
                if (!isTutorial)
                    onOpenProfile?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.BattleDeck))
            {
                if (!isTutorial)
                    onOpenBattleDeck?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Pause))
            {
                if (!isTutorial)
                    onOpenGameMenu?.Invoke();
            }

            // Both terms are negated and then summed. With the default speeds of 2, a stick axis
            // of -1 and a swipe value of 0.25 give 2 + -0.5 = 1.5.
            float moveVal = -InputManager.I.GetAxis(InputManager.Key.ActionSelectMapHorizontal) * cameraMoveStickSpeed
                            + -swipe.InputVal * cameraMoveSwipeSpeed;
            // Zero exactly when the stick is centred and no swipe is active; in tutorial mode the
            // camera never moves.
            if (moveVal != 0)
            {
                if (!isTutorial)
                    onMoveCamera?.Invoke(moveVal);
            }
        }

        /// <summary>
        /// Enter only uses a card when one is selected; a null selection is ignored.
        /// </summary>
        private void UpdateCardSelectAfterState()
        {
            if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                var card = scene.CardView.SelectCard;
                if (card != null)
                    onUseCard?.Invoke(scene.CardView.SelectCardIdx, card);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.Cancel))
            {
                onCancelCard?.Invoke();
            }

            // Runs every frame in this state, whatever the input, so the camera is held at its
            // reset position while a card is chosen.
            onResetCamera?.Invoke();
        }

        private void UpdateDeckState()
        {
            // While the deck view is not interactable, every deck key is ignored, Cancel included.
            if (!scene.DeckView.Interactable)
            {
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.Cancel))
            {
                onCloseDeck?.Invoke();
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorUp))
            {
                // Up passes true and down false; left and right below follow the same true/false
                // pattern for the horizontal cursor.
                scene.DeckView.MoveVerticalCursor(true);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorDown))
            {
                scene.DeckView.MoveVerticalCursor(false);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft))
            {
                scene.DeckView.MoveHorizontalCursor(true);
            }
            else if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight))
            {
                scene.DeckView.MoveHorizontalCursor(false);
            }
        }

        /// <summary>
        /// The parameter shadows the field, hence the this. qualifier on the assignment.
        /// </summary>
        public void ChangeState(State state)
        {
            this.state = state;
            touchBlock.SetActive(state == State.None);
        }

        /// <summary>
        /// The setters below store the handler for Setup's lambdas and Update's dispatch; passing
        /// null disables that action for the null-checked calls.
        /// </summary>
        public void OnDecidedCard(Action<int, StrategyCard> action)
        {
            onDecidedCard = action;
        }

        public void OnUseCard(Action<int, StrategyCard> action)
        {
            onUseCard = action;
        }

        public void OnCancelCard(Action action)
        {
            onCancelCard = action;
        }

        public void OnOpenDeck(Action action)
        {
            onOpenDeck = action;
        }

        public void OnCloseDeck(Action action)
        {
            onCloseDeck = action;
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

        public void OnMoveCamera(Action<float> action)
        {
            onMoveCamera = action;
        }

        public void OnResetCamera(Action action)
        {
            onResetCamera = action;
        }
    }
}
