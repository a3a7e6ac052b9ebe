/*
 * A boot coroutine that brings up the game before handing off to the Splash scene. It first adds
 * every scene in UseSceneIdList one at a time, then swaps the transition style and the loading
 * target. It creates the manager singletons, initialises them, and loads master data and save
 * data, falling back to default save data. If no language is stored yet, it picks one from the
 * device language and saves it. Finally it applies the stored sound volumes and screen mode, then
 * starts the transition to Splash.
 */
namespace Project.Scene
{
    using Framework;
    using Project.Common;
    using Project.Define;
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// The scene's ID is EntryPoint, and all of its work is done in the Start coroutine below.
    /// </summary>
    public sealed class EntryPointScene : MainScene
    {
        public override BaseScene.SceneID ID => BaseScene.SceneID.EntryPoint;

        /// <summary>
        /// Because Start returns IEnumerator, Unity runs it as a coroutine, so the yields below
        /// spread start-up over several frames.
        /// </summary>
        IEnumerator Start()
        {
            // ログ出力OFF
            Debug.unityLogger.logEnabled = false;

            // シーン追加
            foreach (var sceneId in UseSceneIdList)
            {
                // Yielding on each StartCoroutine makes the scenes load one after another, in list
                // order. The next AddSceneAsync starts only when the previous one has finished.
                yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.I.AddSceneAsync(BaseScene.SceneName[sceneId]));
            }

            // UIの描画を待つ
            yield return new WaitForEndOfFrame();

            // トランジション差し替え
            var manager = SingletonMonoBehaviour<SceneManager>.I;
            // Get<TransitionScene> and Get<LoadingScene> below can only find scenes that the loop
            // above has already added, so these steps must come after it.
            manager.Get<TransitionScene>()
                .ChangeTransition(TransitionScene.TransitionType.SingleColor);

            // ローディングのトランジション対象を差し替え
            var loading = manager.Get<LoadingScene>();
            manager.SetLoading(loading);

            // 各種マネージャーをUnityオブジェクトでAddComponentしていく
            // Singletonの初期化タイミングとして利用しているだけ
            new GameObject().AddComponent<AccountManager>();
            new GameObject().AddComponent<DataManager>();
            new GameObject().AddComponent<InputManager>();
            new GameObject().AddComponent<AssetLoader>();
            new GameObject().AddComponent<GameFlowManager>();
            new GameObject().AddComponent<AchievementManager>();
            new GameObject().AddComponent<VoiceManager>();

            // 各種インスタンスの生成
            Instantiate(Resources.Load<GameObject>("System/TutorialManager"));
            Instantiate(Resources.Load<GameObject>("System/SoundManager"));
            Instantiate(Resources.Load<GameObject>("System/TextManager"));

            // 各種マネージャーの初期化
            SingletonMonoBehaviour<AccountManager>.I.Init();
            SingletonMonoBehaviour<DataManager>.I.Init();
            
            // マスターデータの読み込み
            SingletonMonoBehaviour<DataManager>.I.LoadResourceMasterData();
            SingletonMonoBehaviour<DataManager>.I.LoadMasterData();

            // ゲームデータの読み込み
            if (!SingletonMonoBehaviour<DataManager>.I.LoadSaveData())
            {
                SingletonMonoBehaviour<DataManager>.I.LoadDefaultSaveData();
            }

            // configCacheData is read once and reused by the language block and the screen-mode
            // block further down.
            var configCacheData = SingletonMonoBehaviour<DataManager>.I.Cache.Config.System;
            // 言語の設定が未設定の場合は、本体言語をゲーム内の使用言語に設定する
            if (configCacheData.LanguageType == GameConfig.LanguageType.None)
            {
                // 本体言語取得
                var type = SingletonMonoBehaviour<AccountManager>.I.GetLaunguage();
                print("本体言語：" + type);
                // Ja, Zh_CN and Zh_TW map to the in-game language of the same name. Any other
                // device language falls to the default branch and becomes En.
                switch(type)
                {
                    case AccountManager.LaunguageType.Ja:
                        configCacheData.SetLaunguageType(GameConfig.LanguageType.Ja);
                        break;
                    case AccountManager.LaunguageType.Zh_CN:
                        configCacheData.SetLaunguageType(GameConfig.LanguageType.Zh_CN);
                        break;
                    case AccountManager.LaunguageType.Zh_TW:
                        configCacheData.SetLaunguageType(GameConfig.LanguageType.Zh_TW);
                        break;
                    default:
                        configCacheData.SetLaunguageType(GameConfig.LanguageType.En);
                        break;
                }

                // The config is saved only inside this branch, so the device language is applied
                // only while the stored language is None.
                SingletonMonoBehaviour<DataManager>.I.SaveConfigData();
            }

            // サウンドの初期設定
            SingletonMonoBehaviour<SoundManager>.I.SetMasterVolume(SingletonMonoBehaviour<DataManager>.I.Cache.Config.Sound.MasterVolumeRate);
            SingletonMonoBehaviour<SoundManager>.I.SetBgmVolume(SingletonMonoBehaviour<DataManager>.I.Cache.Config.Sound.BgmVolumeRate);
            SingletonMonoBehaviour<SoundManager>.I.SetSeVolume(SingletonMonoBehaviour<DataManager>.I.Cache.Config.Sound.SeVolumeRate);
            SingletonMonoBehaviour<SoundManager>.I.SetVoiceVolume(SingletonMonoBehaviour<DataManager>.I.Cache.Config.Sound.VoiceVolumeRate);

            // 画面モードの初期設定
            if (!configCacheData.IsWindowMode)
            {
                // GameConfig.ScreenSize components are cast to int, which drops any fractional
                // part. In window mode only fullScreen is cleared, and the current resolution is
                // left unchanged.
                Screen.SetResolution((int)GameConfig.ScreenSize.x, (int)GameConfig.ScreenSize.y, true);
            }
            else
            {
                Screen.fullScreen = false;
            }

            // スプラッシュへ遷移させる
            SingletonMonoBehaviour<SceneManager>.I.TransitionScene(BaseScene.SceneID.Splash, 0.5f, 0.5f);
        }
    }
}
