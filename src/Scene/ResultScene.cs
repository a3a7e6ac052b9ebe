/*
 * Drives the result screen shown after a run. OnPreLoad computes the score, the rank and
 * experience change, and the units, characters and content this run unlocks, then preloads their
 * assets. OnSetup wires input and event callbacks, OnApply passes the prepared data to the views,
 * and OnStart starts the step sequence. NextStep advances an enum-driven sequence: each step
 * either skips itself by calling NextStep again or starts a view or event whose completion or
 * confirm callback calls NextStep. The Finish step writes results to the caches, checks
 * achievements, saves and hands control to the game flow manager.
 */
namespace Project.Scene
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Framework;
    using Project.Common;
    using Project.Data;
    using Project.Db;
    using Project.UI;
    using Project.Define;
    using Project.App.Result;

    /// <summary>
    /// Fields read by OnSetup and OnApply (ranks, experience, unlock lists) are filled in
    /// OnPreLoad, so those callbacks are only correct when they run after it.
    /// </summary>
    public sealed class ResultScene : MainScene
    {
        [SerializeField] private ResultMainView mainView;
        [SerializeField] private ResultBgView bgView;
        [SerializeField] private ResultUnitUnlockView unitUnlockView;
        [SerializeField] private ResultPlayerRankView playerRankView;
        [SerializeField] private ResultContentUnlockView contentUnlockView;

        [SerializeField] private GuideView guideView;
        [SerializeField] private ResultInputController input;
        [SerializeField] private ResultScoreEvent scoreEvent;
        [SerializeField] private PlayerRankGaugeEvent gaugeEvent;
        [SerializeField] private CharacterUnlockEvent charaUnlockEvent;
        [SerializeField] private AllClearEvent allClearEvent;
        [SerializeField] private ResultTutorialController tutorial;

        /// <summary>
        /// NextStep increments the step and switches on it, so the declaration order here is the
        /// order the screen plays in; inserting a member changes the sequence.
        /// </summary>
        enum Step
        {
            None,
            Result,
            UnlockUnit,
            PlayerRank,
            UnlockContent,
            UnlockChara,
            AllClear,

            Finish,
        }

        /// <summary>
        /// Starts at None, the default value, so the first NextStep call, from OnStart, lands on
        /// Result.
        /// </summary>
        Step step;

        /// <summary>
        /// Filled by SetupExp from the system cache and the score; the end values are what
        /// SaveGameData stores.
        /// </summary>
        int startRank;
        int startExp;
        int endRank;
        int endExp;

        /// <summary>
        /// endClearCharaNum stays 0 unless this run is the character's first game clear, in which
        /// case it is startClearCharaNum + 1.
        /// </summary>
        int startClearCharaNum;
        int endClearCharaNum;

        /// <summary>
        /// True only when that first clear brings the cleared count up to
        /// GameConfig.CharacterNumMax; it enables the AllClear step and the AllClear flow at
        /// Finish.
        /// </summary>
        bool isAllClear;

        //! アンロックユニットリスト
        List<UnitData> unlockUnitList = new List<UnitData>();
        //! アンロックリスト
        List<UnlockContentData> unlockContentList = new List<UnlockContentData>();
        //! アンロックキャラクターリスト
        List<int> unlockCharaList = new List<int>();

        public override SceneID ID => SceneID.Result;

        public ResultMainView MainView { get { return mainView; } }
        public ResultUnitUnlockView UnitUnlockView { get { return unitUnlockView; } }
        public ResultContentUnlockView ContentUnlockView { get { return contentUnlockView; } }
        public CharacterUnlockEvent CharacterUnlockEvent { get { return charaUnlockEvent; } }
        public AllClearEvent AllClearEvent { get { return allClearEvent; } }

        // スコア情報.
        ResultScoreData score = new ResultScoreData();

        //! 初期化
        protected override void OnAwake()
        {
            // Every view is initialised first and then hidden, so each one appears only when its
            // step opens it.
            mainView.Init();
            unitUnlockView.Init();
            playerRankView.Init();
            contentUnlockView.Init();
            bgView.Init();
            guideView.Init();

            mainView.gameObject.SetActive(false);
            bgView.gameObject.SetActive(false);
            unitUnlockView.gameObject.SetActive(false);
            playerRankView.gameObject.SetActive(false);
            contentUnlockView.gameObject.SetActive(false);

            // Both events are hidden here and shown only if their step actually plays them.
            charaUnlockEvent.RootObject.SetActive(false);
            allClearEvent.RootObject.SetActive(false);

            // Input stays off until the score animation finishes and the scoreEvent callback
            // enables the Result state.
            input.ChangeState(ResultInputController.State.None);
        }

        //! 事前リソースロード処理
        public override IEnumerator OnPreLoad()
        {
            // The character of the run just played, used for unit unlocks, resources and the
            // status lookup.
            int charaID = DataManager.I.Cache.Game.CharacterID;

            SystemCacheData system = DataManager.I.Cache.System;
            // Read before SaveGameData updates it, so IsGameClear still shows whether this
            // character had been cleared before this run.
            CharacterStatusCacheData charaStatus = system.GetCharacterStatusCacheData(charaID);

            // スコア設定.
            score.SetupScore(DataManager.I.Cache.Game, DataManager.I.Cache.Local);

            // 経験値用費設定.
            SetupExp();

            // クリア数.
            startClearCharaNum = system.ClearCharacterNum;

            // ゲームクリアキャラ.
            if (score.IsGameClear && !charaStatus.IsGameClear)
            {
                // ユニットアンロック判定.
                foreach (var param in DataManager.I.MasterUnit.GetAll())
                {
                    // Each unit has an unlock condition, looked up by its UnlockConditionID.
                    MasterUnitUnlockCondition.Data condition = DataManager.I.MasterUnitUnlockCondition.Get(param.UnlockConditionID);

                    // A unit is listed only if its condition is usable, not yet unlocked and tied
                    // to the character just cleared, so unlocks happen on the first clear only.
                    if (condition.IsUsableUnit && !condition.IsUnlocked && condition.CharacterID == charaID)
                    {
                        // The card image is queued here so the unlock view can show it without
                        // loading on demand.
                        UnitData unitData = new UnitData(param.ID, 1, 1);
                        unlockUnitList.Add(unitData);

                        // カード画像も事前ロードしておく.
                        AssetLoader.I.LoadAsset(unitData.CardImageRID);
                    }
                }

                // クリアキャラアンロック判定.
                endClearCharaNum = startClearCharaNum + 1;

                // With two characters already cleared, endClearCharaNum is 3 and every character
                // whose UnlockClearCharacterNum equals 3 is added to the unlock list.
                foreach (var param in DataManager.I.MasterCharacter.GetAll())
                {
                    // The test is for equality, so only characters tied to exactly this new clear
                    // count qualify, not those with lower thresholds.
                    if (param.UnlockClearCharacterNum == endClearCharaNum)
                    {
                        unlockCharaList.Add(param.ID);
                    }
                }

                // すべてクリアしたかどうか.
                isAllClear = GameConfig.CharacterNumMax <= endClearCharaNum;
            }

            // リソース事前ロード.
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.ResultBgmRID));

            // Only one of the two character images is preloaded: the skill cut-in after a clear,
            // the large-damage image otherwise.
            MasterCharacterResource.Data charaRes = DataManager.I.MasterCharacterResource.Get(charaID);
            if (score.IsGameClear)
            {
                AssetLoader.I.LoadAsset(charaRes.BattleSkillCutinImageRID);
            }
            else
            {
                AssetLoader.I.LoadAsset(charaRes.BattleLargeDamageImageRID);
            }

            //SE プリロード
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ResultLineIn));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ResultCharacterIn));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ResultSetMenu));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.GameScoreUp));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.RankDetermination));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ExpUp));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PlayerLevelUp));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ResultOpenContentJingle));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterAllClearJingle));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));

            // VOICE プリロード.
            AssetLoader.I.LoadAsset(VoiceManager.I.GetPlayingCharacterGameOverVoice());
            // Index 0 is passed to choose which battle-win voice to preload.
            AssetLoader.I.LoadAsset(VoiceManager.I.GetPlayingCharacterBattleWinVoiceRID(0));

            // Waits one frame at a time until every queued load is done, so the scene does not
            // continue with assets still loading.
            while (AssetLoader.I.IsLoading) { yield return null; }

            // アンロックコンテンツ設定.
            SetupUnlockContent();
        }

        //! イベント登録
        protected override void OnSetup()
        {
            // プレイヤーランクゲージ
            gaugeEvent.Setup(startRank, startExp, endRank, endExp);

            // Receives the list filled in OnPreLoad; when it is empty, the UnlockChara step skips
            // this event.
            charaUnlockEvent.Setup(unlockCharaList);

            contentUnlockView.Setup();

            // Registers input before the callbacks below are attached.
            input.Setup();

            // 入力設定
            input.OnCheckedResult(() =>
            {
                // Input is switched off before advancing so the confirm is not handled again while
                // the next step starts.
                input.ChangeState(ResultInputController.State.None);

                // 決定音.
                var seID = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
                SoundManager.I.PlayOnShotSe(seID);

                // Moves from Result to UnlockUnit; the background opens right after.
                this.NextStep();

                this.bgView.Open();
            });

            input.OnCheckedUnlockUnit(() =>
            {

                input.ChangeState(ResultInputController.State.None);

                // 決定音.
                var seID = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
                SoundManager.I.PlayOnShotSe(seID);

                // NextStep waits for the close animation's callback, so the next step never
                // overlaps the closing view.
                unitUnlockView.Close(() =>
                {
                    guideView.Close();
                    this.NextStep();
                });
            });

            scoreEvent.OnFinishEvent(() =>
            {
                // On an unfinished tutorial, the guide and Result input are enabled only once the
                // tutorial waits for progress, not when the score animation ends.
                if (true != tutorial.IsFinished)
                {
                    tutorial.OnStartWaitingForProgressStep(() =>
                    {
                        guideView.Open();
                        this.input.ChangeState(ResultInputController.State.Result);
                    });

                    tutorial.StartTutorial();
                }
                else
                {
                    guideView.Open();
                    this.input.ChangeState(ResultInputController.State.Result);
                }
            });

            // Input stays off and NextStep moves to UnlockContent as soon as the gauge finishes,
            // with no confirm needed.
            gaugeEvent.OnFinishEvent(() =>
            {
                guideView.Open();
                this.input.ChangeState(ResultInputController.State.None);
                this.NextStep();
            });

            // The content step advances on confirm and hides its OK button, which the
            // UnlockContent step enabled.
            input.OnCheckedUnlockContent(() =>
            {
                guideView.Close();

                input.ChangeState(ResultInputController.State.None);

                // エンター音.
                var seID = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
                SoundManager.I.PlayOnShotSe(seID);
                contentUnlockView.SetActiveContentUnlockOkButton(false);

                this.NextStep();
            });

            input.OnCheckedUnlockChara(() =>
            {
                input.ChangeState(ResultInputController.State.None);

                // 決定音.
                var seID = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
                SoundManager.I.PlayOnShotSe(seID);

                // Confirming only plays the outro; the step advances when the event's finish
                // callback, registered below, calls NextStep.
                charaUnlockEvent.PlayOut();
            });

            input.OnCheckedAllClear(() =>
            {
                input.ChangeState(ResultInputController.State.None);

                // 決定音.
                var seID = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
                SoundManager.I.PlayOnShotSe(seID);

                this.NextStep();
            });

            // キャラアンロック演出.
            charaUnlockEvent.OnWaitInput(() =>
            {
                guideView.Open();
                input.ChangeState(ResultInputController.State.UnlockChara);
            });

            // The only path from UnlockChara to AllClear once the event has played.
            charaUnlockEvent.OnFinishEvent(() => this.NextStep());

            // All Clear演出.
            allClearEvent.OnWaitInput(() =>
            {
                // Unlike the character event, the guide is not opened when waiting for the
                // AllClear confirm.
                input.ChangeState(ResultInputController.State.AllClear);
            });

            allClearEvent.OnFinishEvent(() => this.NextStep());
        }

        //! 用意したデータを適応
        public override void OnApply()
        {
            // Passes the score data set up in OnPreLoad.
            mainView.ApplyParam(score);
            // The view receives the current character ID together with the unlocked units as a
            // tuple.
            unitUnlockView.ApplyParam((DataManager.I.Cache.Game.CharacterID, unlockUnitList));
            contentUnlockView.ApplyParam((unlockContentList));

            var param = DataManager.I.MasterPlayerRankExpTable;
            // Passes experience within the current rank: if startRank is 3, the total needed
            // through rank 2 is 300 and startExp is 350, the view gets rank 3, 50, and the
            // experience needed for rank 3.
            playerRankView.ApplyParam((startRank, startExp - param.GetNeedTotalExp(startRank - 1), param.GetNeedExp(startRank)));

            // The guide footer shows the Decision row.
            guideView.ApplyParam(MasterGuideFooterConst.ROW.Decision);
        }

        //! 画面が開いた時の演出処理
        public override void OnOpen()
        {
            mainView.Open();
        }

        //! 各シーンにあるインタラクティブな処理を開始する
        public override void OnStart()
        {
            var bgmID = DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.ResultBgmRID);
            // The result BGM preloaded in OnPreLoad is started here.
            SoundManager.I.PlayBgm(bgmID, false, true);
            
            // Step is None here, so this begins the sequence at Result.
            NextStep();
        }

        public override void OnClose()
        {
            // Input is turned off when the scene closes.
            input.ChangeState(ResultInputController.State.None);
        }
        
        /// <summary>
        /// Only the guide view is told of the input interface change.
        /// </summary>
        public override void OnChangeInputInterface()
        {
            guideView.OnChangeInputInterface();
        }

        /// <summary>
        /// 経験値の設定.
        /// </summary>
        void SetupExp()
        {
            SystemCacheData system = DataManager.I.Cache.System;
            startRank = system.PlayerRank;
            startExp = system.TotalExp;

            // Clamped between 0 and the table's total: with startExp 900, a score of 200 and a
            // maximum of 1000, endExp is 1000; a negative total score cannot take the value below
            // 0.
            endExp = Mathf.Clamp(startExp + score.TotalScore, 0, DataManager.I.MasterPlayerRankExpTable.GetTotalExp());
            // The end rank is derived from the clamped experience, so it can never exceed the
            // table's highest rank.
            endRank = DataManager.I.MasterPlayerRankExpTable.GetRank(endExp);

            print("RANK：" + startRank + " => " + endRank);
            print("EXP ：" + startExp + " => " + endExp);
        }

        /// <summary>
        /// アンロックコンテンツの設定.
        /// </summary>
        void SetupUnlockContent()
        {
            // Everything in this block is listed only when the rank actually rose; an unchanged
            // rank adds none of it.
            if (startRank < endRank)
            {
                // プレイヤーランクがレベルアップしたか.
                MasterResultUnlockContent.Data rlcParam = DataManager.I.MasterResultUnlockContent.Get(MasterResultUnlockContentConst.ROW.UnitLevelUp);
                // The text template from the master data is formatted with the new rank.
                string text = string.Format(DataManager.I.MasterText.Get(rlcParam.TextID), endRank);
                unlockContentList.Add(new UnlockContentData(rlcParam.RID, text));

                // 被罰ターンが増加したか.
                int startPunishmentTurn = DataManager.I.MasterPunishmentTurn.Get(startRank).Turn;
                // Turn counts for both ranks are compared, and an entry is added only if the count
                // grew, formatted with the new count.
                int endPunishmentTurn = DataManager.I.MasterPunishmentTurn.Get(endRank).Turn;

                if (startPunishmentTurn < endPunishmentTurn)
                {
                    MasterResultUnlockContent.Data ptuParam = DataManager.I.MasterResultUnlockContent.Get(MasterResultUnlockContentConst.ROW.PunishmentTurnUp);
                    text = string.Format(DataManager.I.MasterText.Get(ptuParam.TextID), endPunishmentTurn);
                    unlockContentList.Add(new UnlockContentData(ptuParam.RID, text));
                }

                // 罰アイテムがアンロックされたか.
                List<MasterPunishmentItem.Data> punishmentItemList = new List<MasterPunishmentItem.Data>();

                foreach (var param in DataManager.I.MasterPunishmentItem.GetAll())
                {
                    // Takes items whose rank lies above startRank and at most endRank: from rank 3
                    // to 5, items for ranks 4 and 5 qualify but not 3.
                    if (startRank < param.PlayerRank && param.PlayerRank <= endRank)
                    {
                        punishmentItemList.Add(param);
                    }
                }

                // One entry is added per newly available item, each formatted with that item's
                // name text.
                if (punishmentItemList.Count > 0)
                {
                    MasterResultUnlockContent.Data piuParam = DataManager.I.MasterResultUnlockContent.Get(MasterResultUnlockContentConst.ROW.PunishmentItemUnlock);

                    foreach (var param in punishmentItemList)
                    {
                        text = string.Format(DataManager.I.MasterText.Get(piuParam.TextID), DataManager.I.MasterText.Get(param.NameTextID));
                        unlockContentList.Add(new UnlockContentData(piuParam.RID, text));
                    }
                }
            }

            // Holds only on the run that makes the first character clear: start count 0 and end
            // count 1. On runs without a first clear endClearCharaNum is 0, so this is false.
            if (startClearCharaNum <= 0 && 1 == endClearCharaNum)
            {
                // エクストラコンテンツアンロック.
                MasterResultUnlockContent.Data ecuParam = DataManager.I.MasterResultUnlockContent.Get(MasterResultUnlockContentConst.ROW.ExtraUnlock);
                unlockContentList.Add(new UnlockContentData(ecuParam.RID, DataManager.I.MasterText.Get(ecuParam.TextID)));
            }
        }

        //! 次のステップ.
        void NextStep()
        {
            // The step is advanced before the switch, so a case that skips itself can call
            // NextStep to fall through to the following step.
            step++;

            switch (step)
            {
                case Step.Result:

                    // During animations input is in PlayingDirecting, where a press skips the
                    // current animation instead of advancing.
                    this.input.ChangeState(ResultInputController.State.PlayingDirecting);
                    this.input.OnPlayingDirectingInput(() =>
                    {
                        this.scoreEvent.SkipResultScoreAnimation();
                    });
                    this.scoreEvent.Play();

                    break;

                case Step.UnlockUnit:

                    // With no unlocked units the step is skipped at once; otherwise input is
                    // enabled only after the open animation ends.
                    if (0 < this.unlockUnitList.Count)
                    {
                        this.unitUnlockView.Open(() =>
                        {
                            this.input.ChangeState(ResultInputController.State.UnlockUnit);
                        });
                    }
                    else
                    {
                        this.NextStep();
                    }

                    break;

                case Step.PlayerRank:

                    // As with the score step, a press during the gauge animation only skips it;
                    // the gauge's finish callback advances the step.
                    this.input.ChangeState(ResultInputController.State.PlayingDirecting);
                    this.input.OnPlayingDirectingInput(() =>
                    {
                        this.gaugeEvent.SetSkip();
                    });
                    this.gaugeEvent.Play();

                    break;

                case Step.UnlockContent:

                    // With no content to show, a playing tutorial is advanced first and the
                    // sequence continues only when it reports it is finished.
                    if (unlockContentList.Count <= 0)
                    {
                        if (tutorial.IsPlayingTutorial)
                        {
                            tutorial.OnFinishtutorial(() =>
                            {
                                NextStep();
                            });

                            tutorial.NextStep();
                        }
                        else
                        {
                            NextStep();
                        }
                    }
                    else
                    {
                        // The content view opens, then the reward menu fades in, and only then
                        // does input or the tutorial take over; the OK button is enabled with the
                        // input state.
                        this.contentUnlockView.Open(() =>
                        {
                            contentUnlockView.PlayRewardMenuFadeIn(() =>
                            {
                                if (tutorial.IsPlayingTutorial)
                                {
                                    tutorial.OnFinishtutorial(() =>
                                    {
                                        this.input.ChangeState(ResultInputController.State.UnlockContent);
                                        contentUnlockView.SetActiveContentUnlockOkButton(true);
                                    });

                                    tutorial.NextStep();
                                }
                                else
                                {
                                    this.input.ChangeState(ResultInputController.State.UnlockContent);
                                    contentUnlockView.SetActiveContentUnlockOkButton(true);
                                }
                            });
                            
                        });
                    }

                    break;
                
                case Step.UnlockChara:

                    // Skips to AllClear when no character was unlocked; otherwise the event plays
                    // and its own callbacks advance the step.
                    if (unlockCharaList.Count <= 0)
                    {
                        NextStep();
                        break;
                    }

                    // キャラアンロック.
                    charaUnlockEvent.Play();

                    break;

                case Step.AllClear:

                    // Skipped unless this run's clear count reached the maximum; otherwise the
                    // event's finish callback advances the step.
                    if(!isAllClear)
                    {
                        this.NextStep();
                    }
                    else
                    {
                        allClearEvent.Play();
                    }

                    break;

                case Step.Finish:

                    // Results are saved before the flow changes, so the next flow reads the
                    // updated caches.
                    SaveGameData();

                    // The flow is switched to AllClear only for the final clear; otherwise Exec
                    // runs whichever flow is already set.
                    if (isAllClear)
                    {
                        GameFlowManager.I.ChangeFlow(GameFlowManager.FlowType.AllClear);
                    }

                    GameFlowManager.I.Exec();

                    break;
            }
        }

        /// <summary>
        /// ゲームデータの保存.
        /// </summary>
        void SaveGameData()
        {
            // local
            LocalCacheData local = DataManager.I.Cache.Local;

            // game
            GameCacheData game = DataManager.I.Cache.Game;

            // system
            SystemCacheData system = DataManager.I.Cache.System;

            // キャラ別ステータス.
            CharacterStatusCacheData cs = system.GetCharacterStatusCacheData(game.CharacterID);

            // クリアランク.
            if (GameConfig.ClearRank.None == cs.ClearRank || score.ClearRank < cs.ClearRank)
            {
                // The new rank is stored when none is recorded yet or when it compares lower in
                // the enum order than the stored one; otherwise the stored rank is kept.
                cs.SetClearRank(score.ClearRank);
            }

            // ゲームクリアフラグ.
            if (score.IsGameClear && !cs.IsGameClear)
            {
                // The clear flag is only ever set here, never unset, so a failed run leaves an
                // earlier clear in place.
                cs.SetGameClear(true);
            }

            // レベル.
            system.SetPlayerRank(endRank);

            // 経験値.
            system.SetTotalExp(endExp);

            // 実績判定.
            CheckAchievement();

            // ゲームデータ９リセット.
            game.Reset();

            // Runs after the game cache reset, once the rank, experience and character status have
            // been written.
            DataManager.I.SaveAllData();
        }

        /// <summary>
        /// 実績判定.
        /// </summary>
        void CheckAchievement()
        {
            // Reads the game cache, so it has to run before SaveGameData resets it.
            var gameCache = DataManager.I.Cache.Game;
            var system = DataManager.I.Cache.System;

            // S ランク.
            if (score.ClearRank == GameConfig.ClearRank.S)
            {
                // An S clear rank is reported on its own, whether or not the run counts as a game
                // clear.
                AchievementManager.I.AchieveGameRankPerfectClear();
            }

            // ゲームクリア.
            if (score.IsGameClear)
            {
                // The character-clear, no-continue and all-unit checks run only on a game clear;
                // the no-continue check passes when the continue count is 0 or below.
                AchievementManager.I.CheckCharacterClear(gameCache.CharacterID);

                // ノーコンテニュークリア.
                if (gameCache.Result.ContinueCount <= 0)
                {
                    AchievementManager.I.AchieveNoContinueClear();
                }

                // 全ユニットアンロック.
                AchievementManager.I.CheckAllUnitUnlock();
            }

            // プレイヤーレベル最大ランク到達
            AchievementManager.I.CheckPlayerRankMax();
        }
    }
}
