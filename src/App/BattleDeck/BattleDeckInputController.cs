/*
 * Keyboard and pad input for the battle deck screen. Setup links the header and deck view buttons
 * to three callbacks that the owner registers with OnBack, OnOpenProfile and OnOpenGameMenu. While
 * the state is Deck, Update checks the InputManager buttons each frame in a fixed order and
 * performs at most one action, either a callback or a cursor or sort command on the deck view.
 * ChangeState turns polling on or off and shows touchBlock whenever the state is None.
 */
using System;
using UnityEngine;
using Project.Common;
using Project.Scene;
using Framework;

namespace Project.App.BattleDeck
{
    public sealed class BattleDeckInputController : MonoBehaviour
    {
        public enum State
        {
            None,
            Deck
        }

        [SerializeField] private BattleDeckScene scene;
        [SerializeField] private GameObject touchBlock;
        /// <summary>
        /// Starts as None, the enum default, so nothing is polled until ChangeState(State.Deck) is
        /// called; touchBlock keeps its scene setting until the first ChangeState.
        /// </summary>
        private State state;
        private Action onOpenProfile;
        private Action onOpenGameMenu;
        private Action onBack;
        public State InputState => state;

        public void Setup()
        {
            // The lambdas read the callback fields at click time, so callbacks registered after
            // Setup still take effect.
            scene.HeaderView.OnClickMenuButton(() => onOpenGameMenu?.Invoke());
            scene.HeaderView.OnClickProfileButton(() => onOpenProfile?.Invoke());
            scene.DeckView.OnClickBackButton(() => onBack?.Invoke());
        }

        private void Update()
        {
            switch (state)
            {
                case State.Deck: UpdateDeckState(); break;
            }
        }

        private void UpdateDeckState()
        {
            // Each branch returns, so only the first pressed button in this order counts in a
            // frame, and Cancel wins over every other key.
            if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Cancel))
            {
                onBack?.Invoke();
                return;
            }

            if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Xbox_X))
            {
                scene.DeckView.ChangeSort();
                return;
            }

            if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.CursorUp))
            {
                scene.DeckView.MoveVerticalCursor(true);
                return;
            }

            if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.CursorDown))
            {
                scene.DeckView.MoveVerticalCursor(false);
                return;
            }

            if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.CursorLeft))
            {
                scene.DeckView.MoveHorizontalCursor(true);
                return;
            }

            if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.CursorRight))
            {
                scene.DeckView.MoveHorizontalCursor(false);
                return;
            }

            if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Profile))
            {
                onOpenProfile?.Invoke();
                return;
            }

            if(SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Pause))
            {
                onOpenGameMenu?.Invoke();
                return;
            }
        }

        public void ChangeState(State state)
        {
            this.state = state;
            // The block is active exactly when polling is off, and hidden in the Deck state.
            touchBlock.SetActive(state == State.None);
        }

        public void OnBack(Action action) => this.onBack = action;

        public void OnOpenProfile(Action action) => this.onOpenProfile = action;

        public void OnOpenGameMenu(Action action) => this.onOpenGameMenu = action;
    }
}
