/*
 * Turns per-frame key input and taps on the message view, back-log view and game menu button into
 * one set of adventure actions. Setup routes the clicks into the same delegate fields that Update
 * fires from keys, so one handler per action serves both paths. The handlers are installed
 * afterwards through the On... setters. Each frame Update polls only the keys the current State
 * allows. ChangeState is the only place the state changes, and it also toggles touchBlock.
 */
using System;
using Framework;
using Project.Common;
using Project.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Project.App.Adventure
{
    public sealed class AdventureInputController : MonoBehaviour
    {
        [SerializeField] private AdventureManager advManager;
        [SerializeField] private Button gameMenuButton;
        [SerializeField] private GameObject touchBlock;

        /// <summary>
        /// In Adv the full message key set is live. AdvClosedMessageWindow polls only reopen, pause
        /// and hold-to-skip, and BackLog only cursor, confirm and cancel. None polls no keys and
        /// also blocks the game menu button.
        /// </summary>
        public enum State
        {
            None,
            Adv,
            AdvClosedMessageWindow,
            BackLog,
        }

        /// <summary>
        /// Stays None, the enum default, until ChangeState is first called.
        /// </summary>
        private State state;
        public State InputState => state;

        /// <summary>
        /// Each action holds a single delegate: its setter replaces any earlier one rather than
        /// adding to it, and an unset delegate is skipped by the ?. calls.
        /// </summary>
        private Action onSkipMessage;
        private Action onCloseMessageWindow;
        private Action onOpenMessageWindow;
        private Action onOpenGameMenu;
        private Action onSwitchSkipMode;
        private Action onSwitchAutoMode;
        private Action<bool> onActivateForceSkipMode;
        private Action onHoldSkip;
        private Action onReleaseSkip;
        private Action onOpenBackLog;
        private Action<MessageData> onPlayVoiceFromBackLog;
        private Action onCloseBackLog;

        public void Setup()
        {
            // These lambdas read the fields when they fire, not when registered, so handlers set
            // after Setup still apply. View clicks are not gated by state; only the game menu
            // button checks it.
            advManager.MessageView.OnClickScreen(() =>
            {
                onSkipMessage?.Invoke();
            });

            advManager.MessageView.OnSelectedAuto(() =>
            {
                onSwitchAutoMode?.Invoke();
            });

            advManager.MessageView.OnSelectedSkip(() =>
            {
                onSwitchSkipMode?.Invoke();
            });

            advManager.MessageView.OnSelectedBackLog(() =>
            {
                onOpenBackLog?.Invoke();
            });

            advManager.MessageView.OnSelectedClose(() =>
            {
                onCloseMessageWindow?.Invoke();
            });

            advManager.BackLogView.OnClickVoice((MessageData data) => 
            { 
                onPlayVoiceFromBackLog?.Invoke(data); 
            });

            advManager.BackLogView.OnSelectedClose(() =>
            {
                onCloseBackLog?.Invoke();
            });

            gameMenuButton.onClick.AddListener(() =>
            {
                // Ignored while input is suspended in None, but works in every other state,
                // BackLog included.
                if (state == State.None) return;

                onOpenGameMenu?.Invoke();
            });
        }

        private void Update()
        {
            switch (state)
            {
                case State.Adv:
                    UpdateAdvState();
                    break;

                case State.AdvClosedMessageWindow:
                    UpdateAdvClosedMessageWindowState();
                    break;

                case State.BackLog:
                    UpdateBackLogState();
                    break;

                case State.None:
                    break;

            }
        }

        private void UpdateAdvState()
        {
            // The else-if chain lets at most one of these actions fire per frame, in this priority
            // order. For example, if the skip and back-log keys both go down on the same frame,
            // only the message skip runs.
            if (SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.AdvMessageSkip))
            {
                onSkipMessage?.Invoke();
            }
            else if (SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.AdvWindowClose))
            {
                onCloseMessageWindow?.Invoke();
            }
            else if (SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.AdvBackLog))
            {
                onOpenBackLog?.Invoke();
            }
            else if (SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.AdvSkip))
            {
                onSwitchSkipMode?.Invoke();
            }
            else if (SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.AdvAuto))
            {
                onSwitchAutoMode?.Invoke();
            }
            else if (SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Pause))
            {
                onOpenGameMenu?.Invoke();
            }
            else if (SingletonMonoBehaviour<InputManager>.I.GetButton(InputManager.Key.AdvForceSkip))
            {
                onActivateForceSkipMode?.Invoke(true);
            }

            // Sent every frame the force-skip key is up, so the mode clears on release. While the
            // key is held, nothing is sent from here.
            if (!SingletonMonoBehaviour<InputManager>.I.GetButton(InputManager.Key.AdvForceSkip))
            {
                onActivateForceSkipMode?.Invoke(false);
            }

            // Checked outside the chain, so every frame in this state fires either hold or
            // release: the gauge is fed while the key is held and reset as soon as it is up.
            if (SingletonMonoBehaviour<InputManager>.I.GetButton(InputManager.Key.AdvAllSkip))
            {
                onHoldSkip?.Invoke();
            }
            else if (!SingletonMonoBehaviour<InputManager>.I.GetButton(InputManager.Key.AdvAllSkip))
            {
                onReleaseSkip?.Invoke();
            }
        }

        private void UpdateAdvClosedMessageWindowState()
        {
            // With the window hidden, the same close key reopens it.
            if (SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.AdvWindowClose))
            {
                onOpenMessageWindow?.Invoke();
            }
            else if (SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Pause))
            {
                onOpenGameMenu?.Invoke();
            }

            if (SingletonMonoBehaviour<InputManager>.I.GetButton(InputManager.Key.AdvAllSkip))
            {
                onHoldSkip?.Invoke();
            }
            else if (!SingletonMonoBehaviour<InputManager>.I.GetButton(InputManager.Key.AdvAllSkip))
            {
                onReleaseSkip?.Invoke();
            }
        }

        private void UpdateBackLogState()
        {
            // Cursor moves go straight to the view, and Enter passes whatever entry the view
            // reports as selected.
            if (SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.CursorUp))
            {
                advManager.BackLogView.MoveVerticalCursor(true);
            }
            else if (SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.CursorDown))
            {
                advManager.BackLogView.MoveVerticalCursor(false);
            }
            else if (SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Enter))
            {
                onPlayVoiceFromBackLog?.Invoke(advManager.BackLogView.SelectMessageData);
            }
            else if (SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Cancel))
            {
                onCloseBackLog?.Invoke();
            }
        }

        /// <summary>
        /// Turns touchBlock on exactly when the state is None, so suspending input and activating
        /// it always happen together.
        /// </summary>
        public void ChangeState(State state)
        {
            this.state = state;

            touchBlock.SetActive(state == State.None);
        }

        /// <summary>
        /// Like every setter below, this stores one handler and replaces the previous one; passing
        /// null disables the action.
        /// </summary>
        public void OnSkipMessage(Action action)
        {
            onSkipMessage = action;
        }

        public void OnCloseMessageWindow(Action action)
        {
            onCloseMessageWindow = action;
        }

        public void OnOpenMessageWindow(Action action)
        {
            onOpenMessageWindow = action;
        }

        public void OnOpenGameMenu(Action action)
        {
            onOpenGameMenu = action;
        }

        public void OnSwitchSkipMode(Action action)
        {
            onSwitchSkipMode = action;
        }

        public void OnSwitchAutoMode(Action action)
        {
            onSwitchAutoMode = action;
        }

        public void OnActivateForceSkipMode(Action<bool> action)
        {
            onActivateForceSkipMode = action;
        }

        public void OnOpenBackLog(Action action)
        {
            onOpenBackLog = action;
        }

        public void OnHoldSkip(Action action)
        {
            onHoldSkip = action;
        }

        public void OnReleaseSkip(Action action)
        {
            onReleaseSkip = action;
        }

        public void OnPlayVoiceFromBackLog(Action<MessageData> action)
        {
            onPlayVoiceFromBackLog = action;
        }

        public void OnCloseBackLog(Action action)
        {
            onCloseBackLog = action;
        }
    }
}
