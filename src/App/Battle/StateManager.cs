/*
 * Keeps the current battle State and tells one registered listener when it changes. Setting the
 * same state again is ignored, and OnChangeState replaces any earlier listener.
 */
using Framework;
using System;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class StateManager : MonoBehaviour
    {
        public State State { get; private set; }

        Action<State> onChangeState;

        public void ChangeState(State state)
        {
            if (this.State == state) return;

            this.State = state;
            onChangeState?.Invoke(this.State);
        }

        public void OnChangeState(Action<State> action)
        {
            onChangeState = action;
        }
    }
}
