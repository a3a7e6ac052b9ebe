/*
 * The in-game pause menu, with four vertically arranged buttons: Resume, Suspend, Config and Quit.
 * Start assigns button ids by list position, registers the press handler and selects Resume.
 * Suspend and Quit each open a BalloonDoubleButtonDialog for confirmation. While that dialog is
 * up, this menu's input and guide footer are turned off; its negative answer turns them back on.
 * Suspend's positive answer starts a scene transition and closes both dialogs, while Quit's ends
 * the application. Resume, and Cancel in Update, only invoke the caller's onResume; this class
 * does not close itself on resume.
 */
using System;
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Scene;
using Project.Utility;
using UnityEngine;

namespace Project.UI
{
    /// <summary>
    /// ゲーム中メニュー
    /// </summary>
    public sealed class GameMenuDialog : BaseDialog
    {
        /// <summary>
        /// The order must match the button list and buttonTextList, because both are indexed by
        /// these values.
        /// </summary>
        public enum Menu
        {
            Resume,
            Suspend,
            Config,
            Quit,
        }

        [SerializeField]
        private LoopSelectableButtonGroup buttonGroup = default;
        [SerializeField]
        private SelectableButton quitButton = default;

        private Action onResume = default;
        private Action onSuspend = default;

        protected override MasterGuideFooterConst.ROW GuideID => MasterGuideFooterConst.ROW.SelectUpDownAndDecision;

        public override void ApplyDialogID(MasterDialogConst.ROW id)
        {
            var data = SingletonMonoBehaviour<DataManager>.I.MasterDialog.Get(id);
            SingletonMonoBehaviour<TextManager>.I.AttachText(buttonTextList[(int)Menu.Resume], data.Button1TextID, TextManager.FontType.Common); // Resume
            SingletonMonoBehaviour<TextManager>.I.AttachText(buttonTextList[(int)Menu.Suspend], data.Button2TextID, TextManager.FontType.Common); // Suspend
            SingletonMonoBehaviour<TextManager>.I.AttachText(buttonTextList[(int)Menu.Config], data.Button3TextID, TextManager.FontType.Common); // Config
            SingletonMonoBehaviour<TextManager>.I.AttachText(buttonTextList[(int)Menu.Quit], data.Button4TextID, TextManager.FontType.Common); // Quit
        }
        
        private void Start()
        {
            buttonGroup.Setup();
            for (int i = 0; i < buttonGroup.ButtonList.Count; ++i)
            {
                buttonGroup.ButtonList[i].id = i;
            }

            buttonGroup.OnSelectedButton((id) =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            });
            // Every branch plays its own sound, because the shared selection handler above covers
            // only cursor moves.
            buttonGroup.OnPressedButton((id) =>
            {
                var menu = (Menu)id;
                switch (menu)
                {
                    case Menu.Resume:
                        SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                        onResume?.Invoke();
                        break;

                    case Menu.Suspend:
                        // Input and the guide footer go off first, so this menu stops reacting
                        // while the confirmation dialog owns the keys.
                        interactable = false;

                        CloseGuideView();

                        BalloonDoubleButtonDialog dialog = null;
                        // エクストラ再生中ならその旨メッセージを表示するようにする
                        // データ側に持たせないのは、根本的にはデータ側に持たせるべきだが、あまり影響はないように思われるためコーディングコストを考慮し割愛とする
                        if (SingletonMonoBehaviour<DataManager>.I.Cache.Local.IsPlayingExtra)
                        {
                            // The extra-play flag only chooses which confirmation text appears;
                            // the destination scene is chosen later from ExtraMode.
                            dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateReturnToExtraConfirmDialog();
                        }
                        else
                        {
                            dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateReturnToTitleConfirmDialog();
                        }

                        SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                        SingletonMonoBehaviour<SoundManager>.I.PlaySystemVoice(SingletonMonoBehaviour<VoiceManager>.I.GetPlayingCharacterID(),
                                                                               SingletonMonoBehaviour<VoiceManager>.I.GetPlayingCharacterQuitVoiceRID(),
                                                                               (int)MasterCharacter.VoiceType.Quit);

                        // Transition style is set before TransitionScene is called so the fade
                        // uses a single color. onSuspend runs before the scene change is
                        // requested.
                        dialog.OnPositive(() =>
                        {
                            SingletonMonoBehaviour<SceneManager>.I.Get<TransitionScene>().ChangeTransition(TransitionScene.TransitionType.SingleColor);

                            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                            onSuspend?.Invoke();

                            // エクストラの場合は独自のシーンへ遷移
                            switch (SingletonMonoBehaviour<DataManager>.I.Cache.Local.ExtraMode)
                            {
                                // ExtraStory and ExtraAlbum return to their own scenes, and any
                                // other mode returns to the title. All three use 0.5 for both
                                // numeric arguments.
                                case LocalCacheData.ExtraPlayMode.ExtraStory:
                                    SingletonMonoBehaviour<SceneManager>.I.TransitionScene(BaseScene.SceneID.ExtraStory, 0.5f, 0.5f);
                                    break;

                                case LocalCacheData.ExtraPlayMode.ExtraAlbum:
                                    SingletonMonoBehaviour<SceneManager>.I.TransitionScene(BaseScene.SceneID.ExtraAlbum, 0.5f, 0.5f);
                                    break;

                                default:
                                    SingletonMonoBehaviour<SceneManager>.I.TransitionScene(BaseScene.SceneID.Title, 0.5f, 0.5f);
                                    break;
                            }

                            // The confirmation dialog and this menu are both closed here; neither
                            // closes itself through another path in this branch.
                            dialog.Close();
                            Close();
                        });
                        // Undoes the setup done before the dialog opened: input on, guide footer
                        // reopened, and only the confirmation dialog closed.
                        dialog.OnNegative(() =>
                        {
                            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));

                            interactable = true;

                            OpenGuideView();

                            dialog.Close();
                        });
                        break;

                    case Menu.Config:
                        // Input is switched off before the config scene lookup, and the close
                        // callback is what switches it back on.
                        interactable = false;

                        SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                        var configScene = SingletonMonoBehaviour<SceneManager>.I.Get<Scene.ConfigScene>();
                        if (configScene == null)
                        {
                            break;
                        }

                        configScene.OpenConfig();
                        // The callback is registered after OpenConfig, so it only restores input
                        // for this menu.
                        configScene.OnClosedConfig(() =>
                        {
                            interactable = true;
                        });
                        break;

                    case Menu.Quit:
                        // 終了確認
                        interactable = false;
                        // The same pattern as Suspend: input and footer go off while the quit
                        // confirmation is shown.
                        CloseGuideView();

                        SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                        SingletonMonoBehaviour<SoundManager>.I.PlaySystemVoice(SingletonMonoBehaviour<VoiceManager>.I.GetPlayingCharacterID(),
                                                                               SingletonMonoBehaviour<VoiceManager>.I.GetPlayingCharacterQuitVoiceRID(),
                                                                               (int)MasterCharacter.VoiceType.Quit);
                        var quitDialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateQuitConfirmDialog();
                        quitDialog.OnNegative(() =>
                        {
                            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));

                            interactable = true;

                            OpenGuideView();

                            quitDialog.Close();
                        });
                        // Confirming plays the decide sound and calls Application.Quit; no scene
                        // transition or dialog close follows on this path.
                        quitDialog.OnPositive(() =>
                        {
                            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                            
                            Application.Quit();
                        });
                        break;
                }
            });

            // Selection starts on Resume on every open, so Enter straight away resumes.
            buttonGroup.ChangeSelectState((int)Menu.Resume);

            OpenGuideView();
        }

        private void Update()
        {
            if (!interactable)
            {
                return;
            }

            var isUp = SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.CursorUp);
            var isDown = SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.CursorDown);

            // Up/down are passed where the balloon dialog passes left/right. Enter and Cancel are
            // checked only when UpdateCursor returns false.
            if (!buttonGroup.UpdateCursor(isUp, isDown))
            {
                if (SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Enter))
                {
                    buttonGroup.PressSelectButton();
                }
                else if (SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Cancel))
                {
                    // Cancel behaves like Resume but with the cancel sound instead of the decide
                    // sound.
                    SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
                 
                    onResume?.Invoke();
                }
            }
        }

        public void OnResume(Action action)
        {
            onResume = action;
        }

        public void OnSuspend(Action action)
        {
            onSuspend = action;
        }
    }
}
