/*
 * Runs the title screen. Preload loads the save data and the sounds and voices the screen needs.
 * OnStart plays the title event, opens the menu, and then enables menu input. OnSetup routes each
 * menu choice to a new game, a continue, extra content, the config sub-scene or quitting. Input
 * state acts as the guard: it is set to None whenever a flow, dialog or transition takes over, and
 * back to MenuSelect when a dialog is dismissed or config closes. Title BGM starts only after the
 * title call voice, cued by the title event, has finished.
 */
using Framework;
using System.Collections;
using Project.Common;
using Project.UI;
using Project.Db;
using System.Collections.Generic;
using System.Linq;
using Project.App.Title;

namespace Project.Scene
{	
	//--------------------------------------------------
	/// <summary>
	/// Scene：タイトルシーン.
	/// </summary>
	//--------------------------------------------------
	public sealed class TitleScene : MainScene
	{
        //========================================
        // property
        //========================================
		public override SceneID ID { get { return SceneID.Title; } }

        /// <summary>
        /// Puts the config sub-scene in front of the base list, so it is available on the title
        /// screen.
        /// </summary>
        public override IEnumerable<SceneID> UseSceneIdList { get { return new SceneID[] { SceneID.Config }.Concat(base.UseSceneIdList); } }

        public TitleView TitleView { get { return this.titleView; } }

        //========================================
        // field
        //========================================
        [UnityEngine.SerializeField]
        private TitleView titleView;

        [UnityEngine.SerializeField]
        private TitleEvent titleEvent;
        
        [UnityEngine.SerializeField]
        private TitleInputController input;


        //========================================
        // unity event
        //========================================
		//--------------------------------------------------
		/// <summary>
		/// 起動時処理.
		/// </summary>
		//--------------------------------------------------
        protected override void OnAwake()
		{			
            //-------------------------
            // view
            //-------------------------        
            this.titleView.Init();
            // Input stays at None until ProcTitleEvent takes over. The BGM is stopped here and
            // started again by ProcPlayTitleCallVoice.
            this.input.ChangeState(TitleInputController.State.None);
            SingletonMonoBehaviour<SoundManager>.I.StopBgm();
        }

        



        //========================================
        // method (public)
        //========================================
        public override IEnumerator OnPreLoad()
        {
            var dataMgr = SingletonMonoBehaviour<DataManager>.I;
            // Save data is loaded into the cache before assets are queued; OnApply later hands the
            // data manager to the title view.
            dataMgr.LoadCachingSaveData();
            var voiceMgr = SingletonMonoBehaviour<VoiceManager>.I;
            var assetLoader = SingletonMonoBehaviour<AssetLoader>.I;
            var dbSoundSceneBgm = dataMgr.MasterSoundSceneBgm;
            var dbSoundSe = dataMgr.MasterSoundSe;
            // The title call is drawn before its RID is queued below, so the loaded voice is the
            // one ProcPlayTitleCallVoice plays.
            voiceMgr.LotTitleCall();
            assetLoader.LoadAsset(dbSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.TitleBgmRID));
            assetLoader.LoadAsset(dbSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide2));
            assetLoader.LoadAsset(dbSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            assetLoader.LoadAsset(dbSoundSe.Get(MasterSoundSeConst.ROW.ChapterVS));
            assetLoader.LoadAsset(voiceMgr.TitleCallVoice.RID);

            // Every character's quit voice is preloaded because the Exit choice picks a character
            // only when it is selected.
            foreach(var data in dataMgr.MasterCharacter.GetAll())
            {
                assetLoader.LoadAsset(voiceMgr.GetCharacterQuitVoiceRID(data.ID));
            }

            // Waits one frame at a time until every queued asset has finished loading.
            while (assetLoader.IsLoading)
            {
                yield return null;
            }
        }



        //========================================
        // method (protected)
        //========================================
		protected override void OnSetup()
		{	
            this.input.Setup();

            // While the title event plays, a skip input cuts it short, which ends the wait in
            // ProcTitleEvent.
            this.input.OnSkipEvent(() => 
            {
                this.titleEvent.Skip();
            });

            this.input.OnSelectedMenu(menu =>
            {
                var gameFlow = SingletonMonoBehaviour<GameFlowManager>.I;

                // The decide sound plays for every menu choice, even when Continue or Extra turn
                // out to be unavailable and nothing else happens.
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe
                (
                    SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide2)
                );

                switch (menu)
                {
                    case TitleView.Menu.NewGame:
                        // Input is set to None before any dialog or flow starts, so the menu stops
                        // accepting selections.
                        this.input.ChangeState(TitleInputController.State.None);

                        // If continue data exists, starting over needs confirmation. Declining
                        // restores menu input, and confirming starts the new-game flow the same
                        // way as the no-save branch.
                        if (SingletonMonoBehaviour<DataManager>.I.ExistsGameContinueSaveData())
                        {
                            var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateContinueDataDeleteConfirm();

                            dialog.OnNegative(() =>
                            {
                                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe
                                (
                                    SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel)
                                );
                                dialog.Close(null);
                                this.input.ChangeState(TitleInputController.State.MenuSelect);
                            });

                            dialog.OnPositive(() =>
                            {
                                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe
                                (
                                    SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1)
                                );
                                dialog.Close(null);
                                gameFlow.ChangeFlow(GameFlowManager.FlowType.StartNewGame);
                                gameFlow.Exec();
                            });
                        }
                        else
                        {
                            gameFlow.ChangeFlow(GameFlowManager.FlowType.StartNewGame);
                            gameFlow.Exec();
                        }
                        break;
                    case TitleView.Menu.Continue:
                        // With no continue save, Continue does nothing else and input stays in
                        // MenuSelect.
                        if (!SingletonMonoBehaviour<DataManager>.I.ExistsGameContinueSaveData()) break;
                        SingletonMonoBehaviour<DataManager>.I.LoadContinueGameData();
                        SingletonMonoBehaviour<SoundManager>.I.FadeOutBgm(1.0f);
                        // The saved continue point picks the flow and step to resume at; any other
                        // value goes straight to the action select scene.
                        switch (SingletonMonoBehaviour<DataManager>.I.Cache.Game.ContinuePoint)
                        {
                            case Project.Data.GameCacheData.ContinuePointType.ChapterStart:
                                gameFlow.ChangeFlow(GameFlowManager.FlowType.ChapterProgress);
                                // The step is set after ChangeFlow and before Exec, so the flow
                                // starts at the continue point and not at its beginning.
                                gameFlow.ChangeGameFlowStep(ChapterProgressFlow.ChapterStartContinuePoint);
                                gameFlow.Exec();
                                break;
                            case Project.Data.GameCacheData.ContinuePointType.BossBattleAfter:
                                gameFlow.ChangeFlow(GameFlowManager.FlowType.ActionSelect_BossBattle);
                                gameFlow.ChangeGameFlowStep(ActionSelectToBossBattleFlow.BossAfterContinuePoint);
                                gameFlow.Exec();
                                break;
                            case Project.Data.GameCacheData.ContinuePointType.PunishmentAfter:
                                gameFlow.ChangeFlow(GameFlowManager.FlowType.ActionSelect_BossBattle);
                                gameFlow.ChangeGameFlowStep(ActionSelectToBossBattleFlow.PunishmentAfterContinuePoint);
                                gameFlow.Exec();
                                break;
                            default:
                                SingletonMonoBehaviour<SceneManager>.I.TransitionScene(SceneID.ActionSelect);
                                break;
                        }
                        // Input is locked only after the flow or transition has been started.
                        this.input.ChangeState(TitleInputController.State.None);
                        break;
                    case TitleView.Menu.Extra:
                        // Extra leaves the input state unchanged, and if extra content is locked
                        // the choice is ignored.
                        if (!SingletonMonoBehaviour<DataManager>.I.IsUnlockExtra()) break;
                        SingletonMonoBehaviour<SceneManager>.I.TransitionScene(SceneID.Extra);
                        break;
                    case TitleView.Menu.Config:
                        this.input.ChangeState(TitleInputController.State.None);
                        // The config sub-scene opens over the title, and its close callback hands
                        // input back to the menu.
                        var configScene = SingletonMonoBehaviour<SceneManager>.I.Get<ConfigScene>();
                        configScene.OpenConfig();
                        configScene.OnClosedConfig(()=> { this.input.ChangeState(TitleInputController.State.MenuSelect); });
                        break;
                    case TitleView.Menu.Exit:
                        this.input.ChangeState(TitleInputController.State.None);

                        var quitDialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateQuitConfirmDialog();

                        // Running voices are stopped, so the quit voice of the character returned
                        // by LotSystemVoiceCharacterID plays alone while the dialog is shown.
                        SingletonMonoBehaviour<SoundManager>.I.StopAllVoice();
                        int quitVoiceCharacterID = SingletonMonoBehaviour<VoiceManager>.I.LotSystemVoiceCharacterID();
                        SingletonMonoBehaviour<SoundManager>.I.PlaySystemVoice(quitVoiceCharacterID, SingletonMonoBehaviour<VoiceManager>.I.GetCharacterQuitVoiceRID(quitVoiceCharacterID));

                        quitDialog.OnNegative(() =>
                        {
                            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe
                            (
                                SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel)
                            );
                            quitDialog.Close(null);
                            this.input.ChangeState(TitleInputController.State.MenuSelect);
                        });

                        // Confirming plays the decide sound and quits the application; input is
                        // not restored on this path.
                        quitDialog.OnPositive(() =>
                        {
                            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe
                            (
                                SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1)
                            );

                            UnityEngine.Application.Quit();
                        });
                        break;
                }
            });

            this.titleView.Setup();

            // The title event cues the title call voice through this callback, which also leads to
            // the BGM start.
            this.titleEvent.OnPlayVoice(() => 
            {
                StartCoroutine(this.ProcPlayTitleCallVoice());
            });
        }

        




		//--------------------------------------------------
		/// <summary>
		/// 適用.
		/// </summary>
		//--------------------------------------------------
		public override void OnApply()
        {
			//-------------------------
            // model -> view
            //-------------------------        
            this.titleView.ApplyParam(SingletonMonoBehaviour<DataManager>.I);
        }

        public override void OnStart()
        {
            // The steps run in order: title event, then view open, then opening animation, then
            // menu setup. MenuSelect is enabled only at the end of that chain.
            StartCoroutine(ProcTitleEvent(() =>
            {
                titleView.Open( () => 
                {
                    titleView.PlayOpenTitleAnimation( () => 
                    {
                        titleView.InitSelectableMenu();
                        this.input.ChangeState(TitleInputController.State.MenuSelect);
                    });
                });
            }));
        }

        public override void OnChangeLanguage()
        {
            // A language change is passed on only to the title event.
            this.titleEvent.ChangeLanguage();
        }


        //========================================
        // method (private)
        //========================================
        private IEnumerator ProcTitleEvent(System.Action onFinish)
        {
            this.titleEvent.Play();
            // Input stays in TitleEvent while the event is polled each frame, and drops to None
            // before onFinish runs.
            this.input.ChangeState(TitleInputController.State.TitleEvent);
            while (this.titleEvent.IsPlaying)
            {
                yield return null;
            }
            this.input.ChangeState(TitleInputController.State.None);

            // A null onFinish is allowed and simply skipped.
            onFinish?.Invoke();
        }

        private IEnumerator ProcPlayTitleCallVoice()
        {
            var soundMgr = SingletonMonoBehaviour<SoundManager>.I;
            var voiceMgr = SingletonMonoBehaviour<VoiceManager>.I;
            soundMgr.PlaySystemVoice(voiceMgr.TitleCallVoice.CharacterID,
                                               voiceMgr.TitleCallVoice.RID);
            // Polls every frame until no voice is playing, so the title BGM never overlaps the
            // title call.
            while (soundMgr.IsPlayingVoice())
            {
                yield return null;
            }

            soundMgr.PlayBgm(
                SingletonMonoBehaviour<DataManager>.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.TitleBgmRID), false, true);
        }



    }
}
