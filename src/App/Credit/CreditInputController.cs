/*
 * Turns screen clicks, and Enter or Pause presses while in the Credit state, into one skip
 * callback that is set through OnSkip. ChangeState sets the state that Update polls and toggles
 * the touch blocker. Setup must run once before screen clicks reach the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Project.Common;
using Project.Scene;

namespace Project.App.Credit
{
    /// <summary>
    /// クレジットのインプット管理
    /// </summary>
    public sealed class CreditInputController : MonoBehaviour
    {
        [SerializeField]
        GameObject touchBlock = default;

        [SerializeField]
        Button screen = default;

        private State state = State.None;
        private Action onSkip = default;

        public enum State
        {
            None,
            Credit,
        }

        public void Setup()
        {
            // The lambda reads onSkip only when the button is clicked, so OnSkip may be called
            // before or after Setup.
            screen.onClick.AddListener(() => 
            {
                onSkip?.Invoke();
            });
        }

        private void Update()
        {
            switch (state)
            {
                case State.Credit:
                    UpdateCreditState();
                    break;
            }
        }

        private void UpdateCreditState()
        {
            // Either key fires the skip on the frame it is first pressed, not while it is held.
            if(InputManager.I.GetButtonDown(InputManager.Key.Enter) ||
                InputManager.I.GetButtonDown(InputManager.Key.Pause))
            {
                onSkip?.Invoke();
            }
        }

        /// <summary>
        /// ステートの変更
        /// </summary>
        public void ChangeState(State state)
        {
            this.state = state;
            // The blocker GameObject is active only in None and hidden in Credit.
            touchBlock.SetActive(state == State.None);
        }

        public void OnSkip(Action action)
        {
            onSkip = action;
        }
    }
}
