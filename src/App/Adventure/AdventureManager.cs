/*
 * Drives the adventure presentation by owning the views and scene managers that script commands
 * reach through its properties, and by deciding what each input does. Init resets the views and
 * parks input in None. Setup then wires the handlers, and input first becomes active when
 * ProcTitle finishes a title. Each played message is appended to MessageList, which feeds the back
 * log until Close clears it. Opening the back log or the game menu sets IsPause and suspends
 * input, and closing them restores voices and the earlier input state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using Framework;
using Project.Common;
using Project.Data;
using Project.UI;
using UnityEngine;

namespace Project.App.Adventure
{
    public sealed class AdventureManager : MonoBehaviour
    {
        [SerializeField] private AdventureMessageView messageView;
        [SerializeField] private AdventureTitleView titleView;
        [SerializeField] private AdventureBackLogView backLogView;
        [SerializeField] private SkipGauge skipGauge;
        [SerializeField] private StillManager stillManager;
        [SerializeField] private App.Punishment.PunishmentStillManager punishmentStillManager;
        [SerializeField] private CharacterManager characterManager;
        [SerializeField] private CameraManager cameraManager;
        [SerializeField] private FadeManager fadeManager;
        [SerializeField] private FlashManager flashManager;
        [SerializeField] private AdventureInputController input;

        /// <summary>
        /// Notifications for the owner, each set by the matching On... method at the end of the
        /// class.
        /// </summary>
        private Action onFinishTitle;
        private Action onSelectedLog;
        private Action onSelectedSkip;
        private Action onClosedBackLog;

        /// <summary>
        /// Records whether the window was already hidden when the back log opened, so closing the
        /// back log does not reshow a window the player had hidden.
        /// </summary>
        private bool isHideMessageWindow;
        private int advId;

        /// <summary>
        /// Back-log history: PlayMessage appends and Close clears.
        /// </summary>
        public List<MessageData> MessageList { get; private set; } = new List<MessageData>();
        public StillManager StillManager => stillManager;
        public App.Punishment.PunishmentStillManager PunishmentStillManager => punishmentStillManager;
        public CharacterManager CharacterManager => characterManager;
        public CameraManager CameraManager => cameraManager;
        public FadeManager FadeManager => fadeManager;
        public FlashManager FlashManager => flashManager;
        public AdventureMessageView MessageView => messageView;
        public AdventureTitleView TitleView => titleView;
        public AdventureBackLogView BackLogView => backLogView;
        public bool IsFinishTitle { get; private set; }
        public bool IsPause { get; private set; }

        /// <summary>
        /// Force skip always skips. Skip mode skips a read adventure, and skips an unread one only
        /// when AlreadyReadSkip is false. For example, with skip mode on, IsRead false and the flag
        /// true, this returns false.
        /// </summary>
        public bool IsSkip
        {
            get
            {
                if (messageView.IsForceSkipMode) return true;
                if (messageView.IsSkipMode)
                {
                    if (IsRead) return true;
                    if (!DataManager.I.Cache.Config.System.AlreadyReadSkip) return true;
                }

                return false;
            }
        }

        public bool IsRead { get; private set; }

        public void Init()
        {
            titleView.Init();
            messageView.Init();
            backLogView.Init();
            skipGauge.Reset();
            // Input starts suspended, so no key acts before a title has finished.
            input.ChangeState(AdventureInputController.State.None);
        }

        public void Setup()
        {
            input.Setup();
            titleView.Setup();
            messageView.Setup();
            backLogView.Setup();

            input.OnSkipMessage(new Action(() =>
            {
                // The skip always reaches the view. The cursor sound plays only when neither auto
                // nor skip mode is on and the view is interactable.
                messageView.SkipMessage();
                if (messageView.IsAutoMode || messageView.IsSkipMode) return;
                if (!messageView.Interactable) return;

                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CursorMove1));
            }));

            input.OnCloseMessageWindow(new Action(() =>
            {
                // While auto or skip mode runs, the close input only stops both modes and leaves
                // the window up; a second press hides it.
                if (messageView.IsAutoMode || messageView.IsSkipMode)
                {
                    messageView.SetActiveAutoMode(false);
                    messageView.SetActiveSkipMode(false);
                }
                else
                {
                    if (!messageView.Interactable) return;

                    input.ChangeState(AdventureInputController.State.AdvClosedMessageWindow);
                    messageView.Hide();
                }
            }));

            input.OnOpenMessageWindow(new Action(() =>
             {
                 input.ChangeState(AdventureInputController.State.Adv);
                 messageView.Show();
             }));

            input.OnSwitchSkipMode(new Action(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));
                messageView.SetActiveSkipMode(!messageView.IsSkipMode);
            }));

            input.OnSwitchAutoMode(new Action(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));
                messageView.SetActiveAutoMode(!messageView.IsAutoMode);
            }));

            input.OnOpenBackLog(new Action(() =>
            {
                // As with closing the window, the first press during auto or skip mode only
                // cancels those modes, and the back log will not open during a message fade.
                if (messageView.IsAutoMode || messageView.IsSkipMode)
                {
                    messageView.SetActiveAutoMode(false);
                    messageView.SetActiveSkipMode(false);
                    return;
                }
                if (messageView.IsPlayingFade) return;

                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));
                SoundManager.I.PauseAllVoice();

                // Input is suspended before the view is filled and opened, and BackLog is set only
                // in the open callback, so cursor keys cannot act on a half-open view.
                IsPause = true;
                input.ChangeState(AdventureInputController.State.None);
                backLogView.ApplyParam(MessageList);
                // Read before Hide, so the close path knows the window's earlier visibility.
                isHideMessageWindow = messageView.IsHide;
                messageView.Hide();
                onSelectedLog?.Invoke();
                backLogView.Open(new Action(() =>
                {
                    input.ChangeState(AdventureInputController.State.BackLog);
                }));
            }));

            input.OnActivateForceSkipMode(new Action<bool>((isActive) =>
            {
                messageView.SetActiveForceSkipMode(isActive);
            }));

            input.OnHoldSkip(new Action(() =>
            {
                skipGauge.Hold();
            }));

            input.OnReleaseSkip(new Action(() =>
            {
                skipGauge.Reset();
            }));

            input.OnPlayVoiceFromBackLog(new Action<MessageData>((messageData) =>
            {
                // Null data is ignored. Replay uses its own channel, which the close handler
                // stops.
                if (messageData == null) return;
                SoundManager.I.PlayAdventureVoice(messageData.CharacterID, messageData.VoiceRID, SoundManager.BackLogVoiceChnnel);
            }));

            input.OnCloseBackLog(new Action(() =>
            {
                // Input stays suspended through the close animation. The callback resumes voices,
                // clears IsPause and returns to Adv, showing the window only if it was visible
                // before.
                input.ChangeState(AdventureInputController.State.None);

                SoundManager.I.StopVoice(SoundManager.BackLogVoiceChnnel);
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.Cancel));
                onClosedBackLog?.Invoke();
                backLogView.Close(() =>
                {
                    SoundManager.I.ResumeAllVoice();
                    IsPause = false;

                    input.ChangeState(AdventureInputController.State.Adv);
                    if (isHideMessageWindow) return;
                    messageView.Show();
                });
            }));

            input.OnOpenGameMenu(new Action(() =>
            {
                // With timeScale at 0, deltaTime is zero, so timed waits and flashes freeze while
                // the menu is open.
                Time.timeScale = 0;
                IsPause = true;

                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));
                SoundManager.I.PauseAllVoice();

                // Saved before suspending, so resume returns to it, for example
                // AdvClosedMessageWindow or BackLog rather than always Adv.
                var inputState = input.InputState;
                input.ChangeState(AdventureInputController.State.None);

                GameMenuDialog dialog = null;
                if (DataManager.I.Cache.Local.IsPlayingExtra)
                {
                    dialog = DialogManager.I.InstantiateExtraGameMenuDialog();
                }
                else
                {
                    dialog = DialogManager.I.InstantiateGameMenuDialog();
                }

                dialog.OnResume(new Action(() =>
                {
                    dialog.Close(null);
                    SoundManager.I.ResumeAllVoice();
                    Time.timeScale = 1;
                    IsPause = false;
                    input.ChangeState(inputState);
                }));
            }));

            // The gauge is held each frame the all-skip key is down and reset when it is up. When
            // the gauge is full, the owner's skip callback runs.
            skipGauge.OnMaxGauge(new Action(() =>
            {
                onSelectedSkip?.Invoke();
            }));

            backLogView.OnSelectedClose(new Action(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.Cancel));
                backLogView.Close();
                onClosedBackLog?.Invoke();
                messageView.Show();
            }));
        }

        public void ApplyAdvID(int id)
        {
            advId = id;
            // Read once per adventure; every message is shown with this same flag.
            IsRead = DataManager.I.Cache.System.Extra.IsReadAdv(advId);
        }

        public void Close()
        {
            MessageList.Clear();
            messageView.Close();
            skipGauge.Reset();
        }

        public void Clear()
        {
            CharacterManager.HideAll();
            StillManager.Clear();
        }

        public void OnChangeInputInterface()
        {
            messageView.OnChangeInputInterface();
            backLogView.OnChangeInputInterface();
            skipGauge.OnChangeInputInterface();
        }

        public void PlayTitle(string title)
        {
            StartCoroutine(ProcTitle(title));
        }

        public void PlayMessage(MessageData data)
        {
            // Appended before display, so the back log includes the message now on screen.
            MessageList.Add(data);

            messageView.ApplyParam((data, IsRead));
            messageView.Show();
        }

        private IEnumerator ProcTitle(string title)
        {
            // StartCoroutine runs this synchronously up to the first yield, so IsFinishTitle is
            // already false when PlayTitle returns.
            IsFinishTitle = false;

            titleView.ApplyParam(title);
            titleView.Open();

            while (!titleView.IsFinish)
            {
                yield return null;
            }

            titleView.Close();
            onFinishTitle?.Invoke();
            // This is where input first leaves None after Init.
            input.ChangeState(AdventureInputController.State.Adv);

            IsFinishTitle = true;
        }

        public void OnFinishTitle(Action action)
        {
            onFinishTitle = action;
        }

        public void OnSelectedLog(Action action)
        {
            onSelectedLog = action;
        }

        public void OnSelectedSkip(Action action)
        {
            onSelectedSkip = action;
        }

        public void OnClosedBackLog(Action action)
        {
            onClosedBackLog = action;
        }
    }
}
