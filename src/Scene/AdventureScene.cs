/*
 * Runs one adventure (story) scene through the scene lifecycle. Pre-load reads the adventure ID
 * from the local cache, finds its master row and loads that row's scenario script. Load queues the
 * script's resources and some sound effects, waits for the asset loader, then steps the script
 * each frame until it reports initialization complete. Setup links the adventure manager's log,
 * skip, back-log and title callbacks to the main view and input. Start steps the script each frame
 * until it ends or is skipped, then records progress and hands control to the game flow manager.
 */
using Framework;
using Project.Common;
using Project.App.Adventure;
using System.Collections;
using UnityEngine;
using Project.UI;
using System.Linq;
using System.Collections.Generic;
using Project.Data;
using Project.Db;

namespace Project.Scene
{
    public sealed class AdventureScene : MainScene
    {
        [SerializeField] private AdventureManager advManager;
        [SerializeField] private AdventureMainView mainView;
        [SerializeField] private AdventureInputController input;

        public ScriptManager ScriptManager { get; private set; }

        /// <summary>
        /// Set in OnPreLoad; OnApply and FinishAdv use it later, so it stays 0 if they run first.
        /// </summary>
        int adventureId;

        public enum State
        {
            Init,
            Main,
            BackLog,
        }

        /// <summary>
        /// 現在の状態
        /// </summary>
        public State CurrentState { get; private set; }

        /// <summary>
        /// Set by the skip callback and checked once per frame in ProcMain, so the story stops at
        /// the next frame, not at once.
        /// </summary>
        bool isStorySkip = false;

        public override SceneID ID => SceneID.Adventure;
        /// <summary>
        /// Adds the Config scene to the base scene list; OnSetup and OnFinish both fetch
        /// ConfigScene.
        /// </summary>
        public override IEnumerable<SceneID> UseSceneIdList => new[] { SceneID.Config }.Concat(base.UseSceneIdList);

        protected override void OnAwake()
        {
            SoundManager.I.StopBgm();

            ScriptManager = this.GetComponent<ScriptManager>();
            mainView.Init();
            advManager.Init();
        }

        public override IEnumerator OnPreLoad()
        {
            var cache = DataManager.I.Cache;

            // 冒険ID取得
            adventureId = cache.Local.AdventureID;

            // ここで冒険マスタ取得
            var advData = DataManager.I.MasterAdventureTable.Get(adventureId);

            // シナリオスクリプトの読み込み
            ScriptManager.LoadScript(advData.ScriptRID);

            // キャラクター指定がなかった場合はキャラクターを代入(デバッグ用)
            if (DataManager.I.Cache.Game.CharacterID <= 0)
            {
                DataManager.I.Cache.Game.SetCharacterID(1);
            }

            yield break;
        }

        public override IEnumerator OnLoad()
        {
            // リソースの読み込み
            foreach (var rid in ScriptManager.GetResourceIDList())
            {
                AssetLoader.I.LoadAsset(rid);
            }

            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));

            // キャラクターが退去する際のボイスを先に読み込んでおく
            AssetLoader.I.LoadAsset(VoiceManager.I.GetPlayingCharacterQuitVoiceRID());

            // The loads above are only queued; this waits one frame at a time until the loader has
            // nothing pending, so the script's resources are loaded before ProcInit runs.
            while (AssetLoader.I.IsLoading)
            {
                yield return null;
            }

            // OnLoad does not finish until the script has finished initializing.
            yield return StartCoroutine(ProcInit());
        }

        protected override void OnSetup()
        {
            advManager.Setup();

            advManager.OnSelectedLog(() =>
            {
                mainView.Close();
            });

            advManager.OnSelectedSkip(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                // Input is switched to None before the flag is set, so the script loop ends with
                // input turned off.
                input.ChangeState(AdventureInputController.State.None);

                isStorySkip = true;
            });

            advManager.OnClosedBackLog(() =>
            {
                mainView.Open();
            });

            advManager.OnFinishTitle(() =>
            {
                mainView.Open();
            });

            // コンフィグ設定を変更したときのイベント
            SceneManager.I.Get<ConfigScene>().OnCloseConfig(() =>
            {
                advManager.MessageView.UpdateWindowOpacity();
                advManager.MessageView.UpdateTextColor();
            });
        }

        public override void OnApply()
        {
            advManager.ApplyAdvID(adventureId);
        }

        public override void OnStart()
        {
            StartCoroutine(ProcMain());
        }

        public override void OnClose()
        {
            input.ChangeState(AdventureInputController.State.None);
        }

        public override void OnFinish()
        {
            SoundManager.I.StopAllVoice();
            SoundManager.I.StopBgm();

            // Passes null in place of the handler registered in OnSetup.
            SceneManager.I.Get<ConfigScene>().OnCloseConfig(null);

            // メッセージ送りが早いと遅くなる場合があるので、終了時に必ず1.0に戻しておく
            Time.timeScale = 1.0f;
        }

        /// <summary>
        /// Keeps calling ExecScript during initialization so that the script's effects keep
        /// playing; it yields one frame per call.
        /// </summary>
        IEnumerator ProcInit()
        {
            while (ScriptManager.IsCompleteInitialize == false)
            {
                // 初期化中でも、演出を流すため
                ScriptManager.ExecScript();

                yield return null;
            }
        }

        IEnumerator ProcMain()
        {
            while (ScriptManager.IsEnd == false)
            {
                // ストーリースキップ
                if(isStorySkip)
                {
                    // Breaking here still reaches FinishAdv below, so a skipped story is recorded
                    // the same way as a finished one.
                    break;
                }

                ScriptManager.ExecScript();

                yield return null;
            }

            FinishAdv();

            // ゲームの流れの処理を実行
            GameFlowManager.I.Exec();
        }

        void FinishAdv()
        {
            // 保存処理。終了したらタイトルに戻るため、戻る前に処理する
            DataManager.I.Cache.System.Extra.ReadAdv(adventureId);

            // The still and BGM ID lists are read from the ScriptManager after the loop, so they
            // hold only what the script reached before it ended or was skipped.
            foreach (var id in ScriptManager.StillIDList)
            {
                DataManager.I.Cache.System.Extra.LookedStill(id);
            }

            foreach (var rid in ScriptManager.BgmIDList)
            {
                DataManager.I.Cache.System.Extra.PlayedBgmFromRid(rid);
            }
        }

        public override void OnChangeInputInterface()
        {
            mainView.OnChangeInputInterface();
            advManager.OnChangeInputInterface();
        }
    }
}
