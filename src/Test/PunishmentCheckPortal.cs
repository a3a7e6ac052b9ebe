/*
 * Test scene that lets a tester pick a punishment ID from a dropdown and jump straight into the
 * punishment flow. Start first wires the start button, then adds the transition scene, creates any
 * missing manager singletons, fills the dropdown from the master punishment table and fades in.
 * The button handler resets the save data, writes a fixed run state plus the chosen ID, and hands
 * control to GameFlowManager. DataManager is checked first because the sound volumes and the
 * dropdown options both read from it.
 */
using UnityEngine;
using Framework;
using Project.UI;
using Project.Scene;
using System.Collections;
using Project.Common;
using Project.Data;
using Project.Define;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Project.Test
{
    public sealed class PunishmentCheckPortal : MainScene
    {
        public override SceneID ID => SceneID.__Test__PunishmentCheckPortal;

        /// <summary>
        /// ドロップダウン
        /// </summary>
        [SerializeField]
        private Dropdown punishmentDropdown = default;

        /// <summary>
        /// 処刑開始ボタン
        /// </summary>
        [SerializeField]
        private Button punishmentStartButton = default;

        /// <summary>
        /// The click handler is only registered here; DataManager, TutorialManager and
        /// GameFlowManager are read when it runs, not when it is added.
        /// </summary>
        private IEnumerator Start()
        {
            // ボタンが押されたらフローマネージャに渡します
            punishmentStartButton.onClick.AddListener(() =>
            {
                // リセットして今までの走行を削除
                DataManager.I.LoadDefaultSaveData();
                // These values are written after LoadDefaultSaveData, so the run starts from the
                // default save data with rank 20, character 1, chapter 1 and phase 4 laid over it.
                DataManager.I.Cache.System.SetPlayerRank(20);
                
                // キャラ・チャプターの初期値を1にする
                DataManager.I.Cache.Game.SetCharacterID(1);
                DataManager.I.Cache.Game.SetChapter(1);

                // フェイズを設定
                DataManager.I.Cache.Game.SetPhase(4);
                
                // Option texts are the punishment IDs written by Start, so the text at the
                // selected index converts back to the ID; option "7" gives punishment ID 7.
                var option = punishmentDropdown.options[punishmentDropdown.value];
                // An empty dropdown has no option at its value, so pressing start before the
                // options are added would fail here.
                DataManager.I.Cache.Local.SetPunishmentID(System.Convert.ToInt32(option.text));
                
                // 言語を日本語に設定
                if(DataManager.I.Cache.Config.System.LanguageType == GameConfig.LanguageType.None)
                    DataManager.I.Cache.Config.System.SetLaunguageType(GameConfig.LanguageType.Ja);

                TutorialManager.I.Finish(TutorialManager.TutorialType.Punishment);

                // Exec is called only after the flow type has been switched to the test portal
                // flow.
                GameFlowManager.I.ChangeFlow(GameFlowManager.FlowType.Test_PunishmentCheckPortal);
                GameFlowManager.I.Exec();
            });

            // Waits for the transition scene to be added before it is looked up below.
            yield return StartCoroutine(SceneManager.I.AddSceneAsync(SceneName[SceneID.Transition]));

            yield return new WaitForEndOfFrame();

            var transitionScene = SceneManager.I.Get<TransitionScene>();
            transitionScene.ChangeTransition(TransitionScene.TransitionType.SingleColor);

            // DataManagerが見つからない場合
            if (DataManager.I == null)
            {
                // A missing singleton is created on a new GameObject so this scene can be started
                // on its own; when DataManager is created here it also loads both sets of master
                // data, which the dropdown needs.
                UnityEngine.GameObject gameObject = new UnityEngine.GameObject();
                gameObject.AddComponent<DataManager>();

                DataManager.I.LoadResourceMasterData();
                DataManager.I.LoadMasterData();
            }

            // InputManagerが見つからない場合
            if (InputManager.I == null)
            {
                UnityEngine.GameObject gameObject = new UnityEngine.GameObject();
                gameObject.AddComponent<InputManager>();
            }

            // AssetLoaderが見つからない場合
            if (AssetLoader.I == null)
            {
                UnityEngine.GameObject gameObject = new UnityEngine.GameObject();
                gameObject.AddComponent<AssetLoader>();
            }

            // GameFlowManagerが見つからない場合
            if (GameFlowManager.I == null)
            {
                UnityEngine.GameObject gameObject = new UnityEngine.GameObject();
                gameObject.AddComponent<GameFlowManager>();
            }

            // SoundManagerが見つからない場合
            if (SoundManager.I == null)
            {
                // SoundManager, TextManager and TutorialManager are instantiated from prefabs
                // under Resources/System rather than added as bare components; the volumes set
                // just after come from DataManager's config, so this must stay after the
                // DataManager check.
                var soundManager = Resources.Load<UnityEngine.GameObject>("System/SoundManager");
                UnityEngine.Object.Instantiate(soundManager);

                // ゲーム内に格納しているSEやBGM用の音量設定
                SoundManager.I.SetMasterVolume(DataManager.I.Cache.Config.Sound.MasterVolumeRate);
                SoundManager.I.SetBgmVolume(DataManager.I.Cache.Config.Sound.BgmVolumeRate);
                SoundManager.I.SetSeVolume(DataManager.I.Cache.Config.Sound.SeVolumeRate);
                SoundManager.I.SetVoiceVolume(DataManager.I.Cache.Config.Sound.VoiceVolumeRate);
            }
            
            // TextManagerが見つからない場合
            if (TextManager.I == null)
            {
                var textManager = Resources.Load<UnityEngine.GameObject>("System/TextManager");
                UnityEngine.Object.Instantiate(textManager);
            }

            // VoiceManagerが見つからない場合
            if (VoiceManager.I == null)
            {
                UnityEngine.GameObject gameObject = new UnityEngine.GameObject();
                gameObject.AddComponent<VoiceManager>();
            }

            // TutorialManagerが見つからない場合
            if (TutorialManager.I == null)
            {
                var tutorialManager = Resources.Load<UnityEngine.GameObject>("System/TutorialManager");
                UnityEngine.Object.Instantiate(tutorialManager);
            }
            
            // ドロップダウンに追加
            var options = new List<string>();
            // Each master punishment row becomes one option whose text is its ID; AddOptions
            // appends, so any options already in the dropdown stay.
            foreach (var data in DataManager.I.MasterPunishmentTable.GetAll())
            {
                options.Add(data.ID.ToString());
            }
            punishmentDropdown.AddOptions(options);

            // The fade-in comes last, after the managers exist and the options are filled in.
            yield return StartCoroutine(transitionScene.SingleColorTransition.FadeIn(0.5f));
        }
    }
}
