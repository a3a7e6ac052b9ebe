/*
 * Drives the configuration screen, a sub-scene that stays hidden until OpenConfig is called.
 * OnAwake initialises the views and hides them. OnPreLoad loads character faces, guide prefabs,
 * help thumbnails in four languages and this screen's sound effects. OnSetup wires page changes,
 * the back input and the value-change callbacks. Each slider or toggle writes straight into
 * DataManager.I.Cache.Config and applies the value at once to sound, language or window mode.
 * Opening and closing run as coroutines behind half-second fades, and closing also saves the
 * config.
 */
using System;
using UnityEngine;
using Framework;
using Project.App.Config;
using Project.UI;
using Project.Common;
using Project.Define;
using Project.Data;
using System.Collections;

namespace Project.Scene
{
    /// <summary>
    /// コンフィグシーン
    /// </summary>
    public sealed class ConfigScene : SubScene
    {
        public override BaseScene.SceneID ID => SceneID.Config;

        /// <summary>
        /// Exposed through MainView so other code can reach the page views.
        /// </summary>
        [SerializeField] private ConfigMainView mainView = default;
        public ConfigMainView MainView => mainView;
        [SerializeField] private GuideView guideView = default;
        [SerializeField] private ConfigInputController input = default;

        /// <summary>
        /// onCloseConfig runs while the screen is still faded out during closing, and
        /// onClosedConfig runs only after the closing fade-in has finished.
        /// </summary>
        private Action onCloseConfig = null;
        private Action onClosedConfig = null;

        /// <summary>
        /// The main view and input are hidden here, so nothing shows or reacts until ProcOpen turns
        /// them back on.
        /// </summary>
        protected override void OnAwake()
        {
            mainView.Init();

            guideView.Init();

            mainView.gameObject.SetActive(false);
            input.gameObject.SetActive(false);
        }

        /// <summary>
        /// Queues every asset the screen may show, then yields one frame at a time until
        /// AssetLoader.I.IsLoading is false. That wait can also cover loads queued by other code.
        /// </summary>
        public override IEnumerator OnPreLoad()
        {
            // キャラクター立ち絵
            foreach (var data in DataManager.I.MasterCharacter.GetAll())
            {
                // Every character ID needs a matching resource row, because the result is
                // dereferenced without a null check.
                var resource = DataManager.I.MasterCharacterResource.Get(data.ID);
                AssetLoader.I.LoadAsset(resource.ConfigFaceRID);
                AssetLoader.I.LoadAsset(resource.ConfigFaceOffRID);
            }
            // ガイドアイテム
            foreach (var data in DataManager.I.MasterConfigGuideItem.GetAll())
            {
                AssetLoader.I.LoadAsset(data.PrefabRID);
            }
            // ヘルプページサムネイル
            foreach (var data in DataManager.I.MasterConfigHelpPage.GetAll())
            {
                // All four language thumbnails are queued whatever the current language is, so a
                // language switch made on this screen finds each of them already loaded.
                AssetLoader.I.LoadAsset(data.ThumbnailJaRID);
                AssetLoader.I.LoadAsset(data.ThumbnailEnRID);
                AssetLoader.I.LoadAsset(data.ThumbnailZh_TWRID);
                AssetLoader.I.LoadAsset(data.ThumbnailZh_CNRID);
            }
            // SE
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CursorMove1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.Cancel));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.ConfigChangeItem));

            while (AssetLoader.I.IsLoading)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Pushes the cached config into the views and sets the footer to the Select row, which is
        /// the footer the System page uses.
        /// </summary>
        public override void OnApply()
        {
            mainView.ApplyParam(DataManager.I.Cache.Config);
            guideView.ApplyParam(Db.MasterGuideFooterConst.ROW.Select);
        }

        protected override void OnSetup()
        {
            mainView.Setup();

            // While a page change is in progress, input is held at None. OnChangedPage then picks
            // the state for the new page.
            mainView.OnChangePage(() =>
            {
                input.ChangeState(ConfigInputController.State.None);
            });

            mainView.OnChangedPage(page =>
            {
                // ページの実行中のときだけ再生
                if (mainView.IsOpen)
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.ConfigChangeItem));
                }

                // Each page has its own input state. Only Guide shows the left/right footer, and
                // the other three show Select. A page value not listed here leaves input at None,
                // as set by OnChangePage.
                switch (page)
                {
                    case ConfigMainView.Page.System:
                        {
                            input.ChangeState(ConfigInputController.State.System);
                            guideView.ApplyParam(Db.MasterGuideFooterConst.ROW.Select);
                            break;
                        }
                    case ConfigMainView.Page.Sound:
                        {
                            input.ChangeState(ConfigInputController.State.Sound);
                            guideView.ApplyParam(Db.MasterGuideFooterConst.ROW.Select);
                            break;
                        }
                    case ConfigMainView.Page.Guide:
                        {
                            input.ChangeState(ConfigInputController.State.Guide);
                            guideView.ApplyParam(Db.MasterGuideFooterConst.ROW.SelectLeftRight);
                            break;
                        }
                    case ConfigMainView.Page.Help:
                        {
                            input.ChangeState(ConfigInputController.State.Help);
                            guideView.ApplyParam(Db.MasterGuideFooterConst.ROW.Select);
                            break;
                        }
                }
            });

            input.Setup();
            // Input goes to None first, so further presses are ignored while ProcClose fades out.
            input.OnBack(() =>
            {
                input.ChangeState(ConfigInputController.State.None);

                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.Cancel));
                StartCoroutine(ProcClose());
            });

            // Each case stores the item's value in the cached system config. The (int) casts
            // truncate slider values, so a slider at 2.7 is stored as 2.
            mainView.SystemView.OnChangedValue((menu, item) =>
            {
                var systemConfig = DataManager.I.Cache.Config.System;
                switch (menu)
                {
                    case ConfigSystemView.Menu.MessageSpeed:
                        {
                            systemConfig.SetMessageSpeed((int)item.SliderValue);
                            break;
                        }
                    case ConfigSystemView.Menu.AutoMessageSpeed:
                        {
                            systemConfig.SetAutoMessageSpeed((int)item.SliderValue);
                            break;
                        }
                    case ConfigSystemView.Menu.WindowOpacity:
                        {
                            systemConfig.SetWindowOpacity((int)item.SliderValue);
                            mainView.SystemView.UpdateMessageWindowOpacity();
                            break;
                        }
                    case ConfigSystemView.Menu.AlwaysSkip:
                        {
                            systemConfig.SetAlreadyReadSkip(item.IsOn);
                            break;
                        }
                    case ConfigSystemView.Menu.ReadTextColor:
                        {
                            systemConfig.SetNotChangeReadTextColor(item.IsOn);
                            break;
                        }
                    case ConfigSystemView.Menu.LanguageType:
                        {
                            // The new value is compared with the cached one, so picking the same
                            // language again skips the change event and the text refresh.
                            var lastType = DataManager.I.Cache.Config.System.LanguageType;
                            var currentType = (GameConfig.LanguageType)item.Value;

                            // 言語が変わった場合言語を更新する
                            if (lastType != currentType)
                            {
                                // The cache is updated before the scene event and the title and
                                // list refreshes, so anything they read from it already sees the
                                // new language.
                                systemConfig.SetLaunguageType(currentType);

                                SceneManager.I.SendChangeLanguageEvent();

                                mainView.UpdateTitleTextLanguage();
                                mainView.SystemView.UpdateItemListLanguage();
                            }
                            break;
                        }
                    case ConfigSystemView.Menu.WindowMode:
                        {
                            // SetResolution runs only when the screen disagrees with the setting:
                            // the display is full screen while window mode is on, or windowed
                            // while it is off. The third argument, !item.IsOn, asks for full
                            // screen when window mode is off, always at 1920x1080.
                            systemConfig.SetWindowMode(item.IsOn);
                            // WindowMode処理
                            if (Screen.fullScreen == systemConfig.IsWindowMode)
                            {
                                Screen.SetResolution(
                                    (int)GameConfig.ScreenSize.x, (int)GameConfig.ScreenSize.y,
                                    !item.IsOn);
                            }
                            break;
                        }
                    default:
                        break;
                }
            });

            // Each volume is stored as an int in the cached sound config, then the matching rate
            // property is applied to SoundManager right away, so audio follows the slider as it
            // moves.
            mainView.SoundView.OnChangedVolumeValue((menu, item) =>
            {
                var soundConfig = DataManager.I.Cache.Config.Sound;
                switch (menu)
                {
                    case ConfigSoundView.Menu.Master:
                        {
                            soundConfig.SetMasterVolume((int)item.SliderValue);
                            SoundManager.I.SetMasterVolume(soundConfig.MasterVolumeRate);
                            break;
                        }
                    case ConfigSoundView.Menu.Bgm:
                        {
                            soundConfig.SetBgmVolume((int)item.SliderValue);
                            SoundManager.I.SetBgmVolume(soundConfig.BgmVolumeRate);
                            break;
                        }
                    case ConfigSoundView.Menu.Se:
                        {
                            soundConfig.SetSeVolume((int)item.SliderValue);
                            SoundManager.I.SetSeVolume(soundConfig.SeVolumeRate);
                            break;
                        }
                    case ConfigSoundView.Menu.Voice:
                        {
                            soundConfig.SetVoiceVolume((int)item.SliderValue);
                            SoundManager.I.SetVoiceVolume(soundConfig.VoiceVolumeRate);
                            break;
                        }
                    default:
                        break;
                }
            });

            // item.IsOn is passed to the mute setter for the chosen voice kind of character
            // charaId. Any other menu value changes nothing.
            mainView.SoundView.OnChangedCharaVoice((charaId, menu, item) =>
            {
                var soundConfig = DataManager.I.Cache.Config.Sound;
                var charaConfig = soundConfig.GetCharaVoiceCacheData(charaId);

                switch (menu)
                {
                    case ConfigCharaVoiceListItem.Menu.AdventureVoice:
                        {
                            charaConfig.SetMuteAdventureVoice(item.IsOn);
                            break;
                        }
                    case ConfigCharaVoiceListItem.Menu.SystemVoice:
                        {
                            charaConfig.SetMuteSystemVoice(item.IsOn);
                            break;
                        }
                    default:
                        break;
                }
            });
        }

        /// <summary>
        /// Passes an input interface change on to both views.
        /// </summary>
        public override void OnChangeInputInterface()
        {
            guideView.OnChangeInputInterface();
            mainView.OnChangeInputInterface();
        }

        /// <summary>
        /// コンフィグを開く
        /// </summary>
        public void OpenConfig()
        {
            StartCoroutine(ProcOpen());
        }
        /// <summary>
        /// コンフィグを開く処理
        /// </summary>
        private IEnumerator ProcOpen()
        {
            // The single-colour transition is selected before the fade, so the screen always opens
            // behind a plain fade, whatever transition was active before.
            SceneManager.I.Get<TransitionScene>().ChangeTransition(TransitionScene.TransitionType.SingleColor);

            yield return StartCoroutine(SceneManager.I.Transition.FadeOut(0.5f));

            // Views are activated and opened while the screen is covered, with input held at None.
            // Input switches to System only after FadeIn completes, so no input is handled during
            // either fade.
            input.gameObject.SetActive(true);
            input.ChangeState(ConfigInputController.State.None);

            mainView.gameObject.SetActive(true);
            mainView.Open();

            guideView.Open();

            yield return StartCoroutine(SceneManager.I.Transition.FadeIn(0.5f));

            input.ChangeState(ConfigInputController.State.System);
        }

        /// <summary>
        /// コンフィグを閉じる
        /// </summary>
        private IEnumerator ProcClose()
        {
            yield return StartCoroutine(SceneManager.I.Transition.FadeOut(0.5f));

            // The config is saved while the screen is faded out. The loop below then waits while
            // LoadingScene reports IsSaving before fading back in.
            DataManager.I.SaveConfigData();

            // This handler runs after saving but before the views are hidden.
            onCloseConfig?.Invoke();

            input.gameObject.SetActive(false);
            input.ChangeState(ConfigInputController.State.None);

            mainView.gameObject.SetActive(false);
            // All pages are closed, so the next ProcOpen starts again from mainView.Open.
            mainView.CloseAllPage();

            guideView.Close();

            while (SceneManager.I.Get<LoadingScene>().IsSaving)
            {
                yield return null;
            }

            yield return StartCoroutine(SceneManager.I.Transition.FadeIn(0.5f));

            // Runs last, once the fade-in has completed.
            onClosedConfig?.Invoke();
        }

        /// <summary>
        /// Each registration replaces the previous handler rather than adding another one.
        /// </summary>
        public void OnCloseConfig(Action action) => onCloseConfig = action;
        public void OnClosedConfig(Action action) => onClosedConfig = action;
    }
}
