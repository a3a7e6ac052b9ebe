/*
 * Runs the screen where the player picks one strategy card for the current chapter phase.
 * OnPreLoad resolves ChapterData and PhaseData from the cached game state and preloads images and
 * sounds; OnLoad and the card, reward and use methods below all read those two properties, so
 * OnPreLoad has to run first. SetupCard rebuilds the hand and the remaining deck from the strategy
 * deck and draws reward units up front into incentiveUnitList, keyed by hand position. The preview
 * shown when a card is decided and the rewards stored when it is used both read that same
 * dictionary. OnSetup wires the input callbacks, and using a card hands control to
 * GameFlowManager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Framework;
using Project.App.ActionSelect;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Define;
using Project.UI;
using Project.App.Common;

namespace Project.Scene
{
    /// <summary>
    /// ActionSelectScene
    /// </summary>
    public sealed class ActionSelectScene : MainScene
    {
        //-------- IN / OUT -----------
        //------ INNER -------
        public List<int> HandCardList { get; private set; } = new List<int>();
        /// <summary>
        /// Cards still in the deck, in draw order; SetupCard removes cards from index 0, so the
        /// front of the list is the next card drawn.
        /// </summary>
        public List<int> DeckCardList { get; private set; } = new List<int>();

        [SerializeField] NewHeaderView headerView = default;
        [SerializeField] ObtainMoneyView moneyView = default;
        [SerializeField] GuideView guideView = default;
        [SerializeField] ActionSelectMapView mapView = default;
        [SerializeField] ActionSelectCardView cardView = default;
        [SerializeField] ActionSelectDeckView deckView = default;
        [SerializeField] ActionSelectTitleView titleView = default;
        [SerializeField] ActionSelectInputController input = default;
        [SerializeField] ActionSelectTutorialController tutorial = default;
        [SerializeField] ActionSelectStartEvent startEvent = default;
        [SerializeField] ActionSelectPhaseProgressEvent progressEvent = default;

        /// <summary>
        /// The deck view starts hidden and is shown only by the OnOpenDeck callback, which refuses
        /// to open it while the deck is empty.
        /// </summary>
        protected override void OnAwake()
        {
            mapView.Init();
            cardView.Init();
            deckView.Init();
            guideView.Init();

            deckView.gameObject.SetActive(false);
        }

        //------ SETUP -------
        /// <summary>
        /// ロード前の準備
        /// </summary>
        public override IEnumerator OnPreLoad()
        {
            CacheData cache = DataManager.I.Cache;
            // The phase row is looked up from the cached phase number, so PhaseData.Phase reflects
            // where the saved game currently stands.
            ChapterData = DataManager.I.MasterChapterTable.Get(cache.Game.CharacterID, cache.Game.Chapter);
            PhaseData = DataManager.I.MasterChapterPhaseTable.Get(ChapterData.CharacterID, ChapterData.Chapter, cache.Game.Phase);

            //マスタチェンジ対応で有効にキャッシュしておく
            MasterCharacterResource.Data playerCharaResource = DataManager.I.MasterCharacterResource.Get(ChapterData.CharacterID);
            AssetLoader.I.LoadAsset(playerCharaResource.CharacterImageRID);
            AssetLoader.I.LoadAsset(playerCharaResource.ActionSelectIconRID);

            // The opponent's resource row supplies both the map sprite passed as AttachMap's
            // second argument and the boss icon.
            MasterCharacterResource.Data enemyCharaData = DataManager.I.MasterCharacterResource.Get(ChapterData.OpponentCharacterID);
            AssetLoader.I.LoadAsset(enemyCharaData.ActionSelectMapRID);
            AssetLoader.I.LoadAsset(enemyCharaData.ActionSelectIconRID);

            AssetLoader.I.LoadAsset(ChapterData.ActionSelectMapRID);

            // Card images for every unit in the battle deck are queued here alongside the scene's
            // own assets.
            foreach (UnitData data in cache.Game.BattleDeck.UnitList)
            {
                AssetLoader.I.LoadAsset(data.CardImageRID);
            }

            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.ActionSelectBgmRID));
            AssetLoader.I.LoadAsset(VoiceManager.I.GetPlayingCharacterActionSelectVoiceRID());
            AssetLoader.I.LoadAsset(VoiceManager.I.GetPlayingCharacterActionSelectedVoiceRID());
            AssetLoader.I.LoadAsset(VoiceManager.I.GetPlayingCharacterQuitVoiceRID());

            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide2));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CardDraw));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CardDrawStrong));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.MoveForwardSpace));

            // Loads are only queued above; polling once per frame until the loader is idle keeps
            // the GetAsset and GetSprite calls below from running early.
            while (AssetLoader.I.IsLoading)
            {
                yield return null;
            }

            // The map prefab comes from the chapter row, while its sprite comes from the
            // opponent's resource row.
            mapView.AttachMap(AssetLoader.I.GetAsset<GameObject>(ChapterData.ActionSelectMapRID), AssetLoader.I.GetSprite(enemyCharaData.ActionSelectMapRID));
            mapView.AttachPlayerIcon(AssetLoader.I.GetSprite(playerCharaResource.ActionSelectIconRID));
            mapView.AttachBossIcon(AssetLoader.I.GetSprite(enemyCharaData.ActionSelectIconRID));
        }

        public override IEnumerator OnLoad()
        {
            // SetupCard has to run first because it fills incentiveUnitList, which the loop below
            // walks to queue the reward units' card images.
            SetupCard();

            //先に報酬になりえるユニットを読み込んでおく
            //先い読みしてインセンティブ報酬になる可能性もあるので
            foreach (KeyValuePair<int, List<UnitData>> item in incentiveUnitList)
            {
                foreach (UnitData unit in item.Value)
                {
                    AssetLoader.I.LoadAsset(unit.CardImageRID);
                }
            }

            while (AssetLoader.I.IsLoading)
            {
                yield return null;
            }

            // Input stays in the None state until OnStart's opening event finishes and switches it
            // to a selection state.
            input.ChangeState(ActionSelectInputController.State.None);
        }

        public override void OnApply()
        {
            titleView.ApplyTitle();

            CacheData cache = DataManager.I.Cache;
            // Reward data is cleared on entry so that UseCard's SetRewardUnitIDList and
            // AddRewardID calls begin from an empty local reward state.
            cache.Local.ClearReward();

            headerView.ApplyParam((cache.Game, cache.System.GetCharacterStatusCacheData(cache.Game.CharacterID)));
            moneyView.ApplyParam(cache.Game.Money);
            mapView.ApplyParam((DataManager.I.Cache.Game, ChapterData));
            // The card view receives both the hand and the remaining deck that SetupCard built;
            // the deck view only needs the remaining deck.
            cardView.ApplyParam((ChapterData.OpponentCharacterID, HandCardList, DeckCardList));
            deckView.ApplyParam((ChapterData.OpponentCharacterID, DeckCardList));
            guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectLeftRightAndDecision);
        }

        protected override void OnSetup()
        {
            input.Setup();
            input.ChangeState(ActionSelectInputController.State.None);

            // Deciding a card only previews it: GetRewardInfo supplies the reward preview for that
            // hand slot, and input moves to CardSelectAfter, where the player can still confirm or
            // cancel.
            input.OnDecidedCard((idx, card) =>
            {
                cardView.ApplyStrategyCard(card, GetRewardInfo(idx, card.ID));
                cardView.ConfirmSelectCard();
                mapView.MoveToDefaultPos();
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CardDrawStrong));
                guideView.ApplyParam(MasterGuideFooterConst.ROW.CancelAndDecision);
                input.ChangeState(ActionSelectInputController.State.CardSelectAfter);
            });

            // Using a card runs in two stages. The first callback disables input and starts the
            // selected voice; the second runs only after SoundManager reports that no voice is
            // playing, and then UseCard switches the game flow.
            input.OnUseCard((idx, card) =>
            {
                StartCoroutine(PlayActionSelectedVoice(() =>
                {
                    input.ChangeState(ActionSelectInputController.State.None);
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide2));
                    SoundManager.I.PlaySystemVoice(DataManager.I.Cache.Game.CharacterID, VoiceManager.I.GetPlayingCharacterActionSelectedVoiceRID());
                }, () =>
                {
                    UseCard(idx, card.ID);

                    if (tutorial.IsPlayingTutorial)
                    {
                        tutorial.NextStep();
                    }
                }));
            });

            // Cancelling returns to the state that existed before selection. During the tutorial,
            // that is the tutorial's own pre-selection state rather than the normal one.
            input.OnCancelCard(() =>
            {
                cardView.CancelSelectCard();
                guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectLeftRightAndDecision);
                if (!tutorial.IsPlayingTutorial)
                {
                    input.ChangeState(ActionSelectInputController.State.CardSelectBefore);
                }
                else
                {
                    //チュートリアル中なら
                    input.ChangeState(ActionSelectInputController.State.TutorialCharacterSelectBefore);
                }
            });


            input.OnOpenDeck(() =>
            {
                if (DeckCardList.Count <= 0)
                {
                    //山札がなければ開かない
                    return;
                }
                deckView.Open();
                guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectAndCancel);
                input.ChangeState(ActionSelectInputController.State.Deck);
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
            });

            // Closing the deck always returns to CardSelectBefore, because OnOpenDeck can only be
            // reached from the normal selection state.
            input.OnCloseDeck(() =>
            {
                deckView.Close();
                guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectLeftRightAndDecision);
                input.ChangeState(ActionSelectInputController.State.CardSelectBefore);
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
            });

            // The current input state is captured before input is disabled, and a closure stored
            // in onResumeFromHeader restores that exact state once the header's profile screen
            // closes.
            input.OnOpenProfile(() =>
            {
                ActionSelectInputController.State prevState = input.InputState;
                input.ChangeState(ActionSelectInputController.State.None);

                onResumeFromHeader = () =>
                {
                    input.ChangeState(prevState);
                };

                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                headerView.OpenProfile(true);
            });

            // The battle deck viewer uses the same save-and-restore pattern as the profile screen,
            // through onResumeFromHeader.
            input.OnOpenBattleDeck(() =>
            {
                ActionSelectInputController.State prevState = input.InputState;
                input.ChangeState(ActionSelectInputController.State.None);

                onResumeFromHeader = () =>
                {
                    input.ChangeState(prevState);
                };

                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                headerView.OpenDeck(true);
            });

            // The game menu handles resumption differently: the dialog's close callback both
            // reopens the guide footer hidden here and restores the saved input state.
            input.OnOpenGameMenu(() =>
            {
                ActionSelectInputController.State prevState = input.InputState;
                input.ChangeState(ActionSelectInputController.State.None);
                guideView.Close();

                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                headerView.OpenGameMenuDialog(() =>
                {
                    guideView.Open();
                    input.ChangeState(prevState);
                });
            });

            // Camera movement needs no state change; the delta is passed straight to the map view.
            // Resetting snaps the map back to its default position.
            input.OnMoveCamera((delta) =>
            {
                mapView.Move(delta);
            });

            input.OnResetCamera(() =>
            {
                mapView.MoveToDefaultPos();
            });

            if (PhaseData.Phase <= 1)
            {
                //最初のフェーズは進行イベントなし
                return;
            }

            // The progress event animates the move from the previous phase to the current one. The
            // last argument marks the final phase: for example, with PhaseNum 5 and Phase 5 this
            // calls Setup(4, 5, true).
            progressEvent.Setup(PhaseData.Phase - 1, PhaseData.Phase, PhaseData.Phase == ChapterData.PhaseNum);
        }

        protected override void OnInit()
        {
            mapView.Open();
            headerView.Open();
            moneyView.Open();
            guideView.Open();
        }

        public override void OnStart()
        {
            CacheData cache = DataManager.I.Cache;
            // The tutorial check depends on both the character and the chapter ID. When it
            // applies, the card view's selection is forced to the index set in the tutorial master
            // table.
            bool isTutorial = tutorial.IsActivateTutorial(cache.Game.CharacterID, ChapterData.ID);
            if (isTutorial)
            {
                //チュートリアル用の強制カード選択
                cardView.SetSelectIdx(DataManager.I.MasterTutorial.SelectStrategyCardIdx);
            }

            // The first phase plays the start event and every later phase plays the progress
            // event. Both completion callbacks do the same work: they start the tutorial or open
            // normal card selection, then play the selection voice.
            if (PhaseData.Phase <= 1)
            {
                StartCoroutine(PlayEvent(startEvent, () =>
                {
                    if (isTutorial)
                    {
                        tutorial.StartTutorial();
                    }
                    else
                    {
                        input.ChangeState(ActionSelectInputController.State.CardSelectBefore);
                    }

                    SoundManager.I.PlaySystemVoice(cache.Game.CharacterID, VoiceManager.I.GetPlayingCharacterActionSelectVoiceRID());
                }));
            }
            else
            {
                StartCoroutine(PlayEvent(progressEvent, () =>
                {
                    if (isTutorial)
                    {
                        tutorial.StartTutorial();
                    }
                    else
                    {
                        input.ChangeState(ActionSelectInputController.State.CardSelectBefore);
                    }

                    SoundManager.I.PlaySystemVoice(cache.Game.CharacterID, VoiceManager.I.GetPlayingCharacterActionSelectVoiceRID());
                }));
            }

            // The BGM starts right away and does not wait for either event coroutine to finish.
            SoundManager.I.PlayBgm(DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.ActionSelectBgmRID), false, true);
        }

        public override void OnFinish()
        {
            // On exit, the transition style is set, the BGM is stopped and the asset bundles
            // loaded for this scene are released.
            SceneManager.I.Get<TransitionScene>().ChangeTransition(TransitionScene.TransitionType.SingleColor);
            SoundManager.I.StopBgm();
            AssetLoader.I.UnloadAssetBundle();
        }

        public override void OnChangeInputInterface()
        {
            headerView.OnChangeInputInterface();
            cardView.OnChangeInputInterface();
            guideView.OnChangeInputInterface();
        }

        //--------------------------
        private IEnumerator PlayEvent(IEvent playEvent, System.Action onFinish)
        {
            // The steps run in a fixed order, each polled once per frame: the event plays to its
            // end, the card view opens and finishes its transition, the cards are dealt into the
            // hand, and only then does onFinish run.
            playEvent.Play();

            while (playEvent.IsPlaying)
            {
                yield return null;
            }

            cardView.Open();

            while (cardView.IsTransition)
            {
                yield return null;
            }

            cardView.EnterCardToHand();
            while (cardView.IsCardEntryToHand())
            {
                yield return null;
            }

            onFinish?.Invoke();
        }

        /// <summary>
        /// playVoiceEvent runs immediately, and the coroutine then waits for voice playback to
        /// stop. If no voice is playing at that point, onFinish runs within the StartCoroutine call
        /// itself, without waiting a frame.
        /// </summary>
        private IEnumerator PlayActionSelectedVoice(System.Action playVoiceEvent, System.Action onFinish)
        {
            //カード選択時ボイスの再生まち
            playVoiceEvent?.Invoke();

            while (SoundManager.I.IsPlayingVoice())
            {
                yield return null;
            }

            onFinish?.Invoke();
        }

        /// <summary>
        /// Reward units drawn by lottery at load time, keyed by hand index. Because UseCard reads
        /// the same lists that GetRewardInfo previews, the units shown are the units granted. There
        /// is no entry for a slot whose card yields no reward ID.
        /// </summary>
        private Dictionary<int, List<UnitData>> incentiveUnitList = new Dictionary<int, List<UnitData>>();

        /// <summary>
        /// Rebuilds the hand by replaying every draw up to the current phase. Phase rows are read
        /// by list index, so dataList[i] must be phase i + 1. The deck must hold at least the sum
        /// of the DrawCardNum values, or reading DeckCardList[0] throws. For example, with
        /// DrawCardNum values of 3 and 3 at phase 2, the first three cards are discarded, the next
        /// three become hand slots 0 to 2, and the rest stay in DeckCardList.
        /// </summary>
        private void SetupCard()
        {
            CacheData cache = DataManager.I.Cache;
            List<int> strategyCardIDList = cache.Game.StrategyDeck.CardIDList;

            //全部山札にいれて
            for (int i = 0; i < strategyCardIDList.Count; i++)
            {
                DeckCardList.Add(strategyCardIDList[i]);
            }

            //今進行中のフェーズまで消費して
            List<MasterChapterPhaseTable.Data> dataList = DataManager.I.MasterChapterPhaseTable.Get(ChapterData.CharacterID, ChapterData.Chapter);
            for (int i = 0; i < PhaseData.Phase; i++)
            {
                MasterChapterPhaseTable.Data data = dataList[i];

                for (int j = 0; j < data.DrawCardNum; j++)
                {
                    int cardId = DeckCardList[0];
                    DeckCardList.RemoveAt(0);

                    // Only cards drawn in the row for the cached current phase go to the hand.
                    // Here j is the card's position within that draw, which is also the index used
                    // by incentiveUnitList.
                    if (i == cache.Game.Phase - 1)
                    {
                        //最後引いたものは手札
                        HandCardList.Add(cardId);

                        //インセンティブがあるかチェック
                        SetupIncentiveReward(cardId, j);
                    }
                }
            }
        }


        /// <summary>
        /// Only normal battle, elite battle and event cards get a reward ID here. Boss and all
        /// other types leave it at 0 and return early, so their slots have no entry and
        /// GetRewardInfo reports no units for them.
        /// </summary>
        private void SetupIncentiveReward(int cardId, int idx)
        {
            MasterChapterStrategyCard.Data data = DataManager.I.MasterChapterStrategyCard.Get(cardId);
            int rewardId = 0;

            switch (data.Type)
            {
                case MasterChapterStrategyCard.CardType.NormalBattle: rewardId = PhaseData.NormalBattleRewardID; break;
                case MasterChapterStrategyCard.CardType.EliteBattle: rewardId = PhaseData.EliteBattleRewardID; break;
                case MasterChapterStrategyCard.CardType.Event:
                    {
                        CacheData cache = DataManager.I.Cache;
                        // The reward belongs to the next event, clamped to the configured maximum.
                        // An EventCount of 2 looks up event 3; once the count has reached the
                        // maximum, the lookup stays on the maximum. GetRewardInfo repeats this
                        // calculation so that both agree.
                        int eventCount = Mathf.Clamp(cache.Game.EventCount + 1, 0, GameConfig.EventCountMax);
                        rewardId =
                             DataManager.I.MasterChapterEventTable.Get(cache.Game.CharacterID, eventCount).RewardID;
                    }
                    break;
            }

            if (rewardId <= 0)
            {
                return;
            }

            List<MasterRewardTable.Data> dataList = DataManager.I.MasterRewardTable.Get(rewardId);
            List<UnitData> rewardUnitList = new List<UnitData>();

            // Rows of every other effect type are skipped here. Money and level-up rewards are
            // worked out later in GetRewardInfo, from the master tables and cache.
            foreach (MasterRewardTable.Data item in dataList)
            {
                MasterRewardCard.Data reward = DataManager.I.MasterRewardCard.Get(item.RewardCardID);
                switch (reward.EffectType)
                {
                    case MasterRewardCard.EffectType.Unit:
                        SystemCacheData systemCache = DataManager.I.Cache.System;
                        GameCacheData gameCache = DataManager.I.Cache.Game;
                        List<int> idList = DataManager.I.MasterRewardUnitLotTable.GetLottedUnitList(item.RewardUnitLotID, reward.CardNum, gameCache.CharacterID, systemCache);
                        foreach (int unitId in idList)
                        {
                            rewardUnitList.Add(new UnitData(unitId, 0, systemCache.PlayerRank));
                        }
                        break;
                }
            }


            // The list is added even when it is empty, as long as the reward ID is positive.
            // Dictionary.Add would throw on a repeated key, but each j appears only once within
            // the draw for the current phase.
            incentiveUnitList.Add(idx, rewardUnitList);
        }

        /// <summary>
        /// Builds the preview tuple of money, level-up availability and units. For example, two
        /// Money rows with Val 100 and 50 give 150. Level-up is true when any level-up row's flag
        /// is not yet set for the character. Units come only from incentiveUnitList and only when a
        /// Unit row exists, so boss cards and rewards without unit rows yield null.
        /// </summary>
        private (int, bool, List<UnitData>) GetRewardInfo(int handCardIdx, int cardId)
        {
            CacheData cache = DataManager.I.Cache;

            //持ってくればもらえる報酬
            //お金
            int money = 0;
            //レベルアップが選べる
            bool isLevelUp = false;
            //ユニット
            List<UnitData> unitList = null;

            MasterChapterStrategyCard.Data data = DataManager.I.MasterChapterStrategyCard.Get(cardId);
            int rewardId = 0;

            switch (data.Type)
            {
                case MasterChapterStrategyCard.CardType.NormalBattle: rewardId = PhaseData.NormalBattleRewardID; break;
                case MasterChapterStrategyCard.CardType.EliteBattle: rewardId = PhaseData.EliteBattleRewardID; break;
                case MasterChapterStrategyCard.CardType.BossBattle: rewardId = PhaseData.BossBattleRewardID; break;
                case MasterChapterStrategyCard.CardType.Event:
                    // This must stay identical to the event-count calculation in
                    // SetupIncentiveReward. Otherwise the preview could read a different event's
                    // reward than the one whose units were drawn.
                    int eventCount = Mathf.Clamp(cache.Game.EventCount + 1, 0, GameConfig.EventCountMax);
                    rewardId =
                         DataManager.I.MasterChapterEventTable.Get(cache.Game.CharacterID, eventCount).RewardID;
                    break;
            }

            if (rewardId > 0)
            {
                foreach (MasterRewardTable.Data item in DataManager.I.MasterRewardTable.Get(rewardId))
                {
                    MasterRewardCard.Data reward = DataManager.I.MasterRewardCard.Get(item.RewardCardID);
                    switch (reward.EffectType)
                    {
                        case MasterRewardCard.EffectType.Money:
                            money += item.Val;
                            break;

                        case MasterRewardCard.EffectType.CharacterLevelUp:
                            if (!cache.System.GetCharacterStatusCacheData(cache.Game.CharacterID).ExistsLevelUpFlag(reward.Flag))
                            {
                                isLevelUp = true;
                            }
                            break;

                        case MasterRewardCard.EffectType.Unit:
                            if (unitList == null && incentiveUnitList.ContainsKey(handCardIdx))
                            {
                                unitList = incentiveUnitList[handCardIdx];
                            }
                            break;
                    }
                }
            }

            return (money, isLevelUp, unitList);
        }

        /// <summary>
        /// Records the card as used, stores the reward units and battle for the next scene, and
        /// then selects the flow. Exec runs last so that every local cache value is already set
        /// when the flow changes.
        /// </summary>
        private void UseCard(int handCardIdx, int cardId)
        {
            GameFlowManager gameFlow = GameFlowManager.I;
            LocalCacheData local = DataManager.I.Cache.Local;

            MasterChapterStrategyCard.Data data = DataManager.I.MasterChapterStrategyCard.Get(cardId);
            DataManager.I.Cache.Game.StrategyDeck.AddUseCardID(cardId);

            //報酬のユニットが出力するかは選択した位置で変わる
            List<int> unitIDList = null;
            // The unit list is keyed by hand slot, not by card ID. A slot with an entry passes a
            // list, possibly empty, while a slot without one passes null.
            if (incentiveUnitList.ContainsKey(handCardIdx))
            {
                unitIDList = new List<int>();
                foreach (UnitData item in incentiveUnitList[handCardIdx])
                {
                    unitIDList.Add(item.ID);
                }
            }

            local.SetRewardUnitIDList(unitIDList);

            switch (data.Type)
            {
                //バトル系
                case MasterChapterStrategyCard.CardType.NormalBattle:
                case MasterChapterStrategyCard.CardType.EliteBattle:
                case MasterChapterStrategyCard.CardType.BossBattle:

                    // Normal and elite battles add their phase reward ID, but the boss branch sets
                    // only the battle ID and flow. All three battle types share the same retry and
                    // finish flows for a lost battle.
                    if (data.Type == MasterChapterStrategyCard.CardType.NormalBattle)
                    {
                        local.SetBattleID(LotBattle(PhaseData.NormalBattleLotID));
                        local.AddRewardID(PhaseData.NormalBattleRewardID);
                        gameFlow.ChangeFlow(GameFlowManager.FlowType.ActionSelect_NormalBattle);
                    }
                    else if (data.Type == MasterChapterStrategyCard.CardType.EliteBattle)
                    {
                        local.SetBattleID(LotBattle(PhaseData.EliteBattleLotID));
                        local.AddRewardID(PhaseData.EliteBattleRewardID);
                        gameFlow.ChangeFlow(GameFlowManager.FlowType.ActionSelect_EliteBattle);
                    }
                    else if (data.Type == MasterChapterStrategyCard.CardType.BossBattle)
                    {
                        local.SetBattleID(LotBattle(PhaseData.BossBattleLotID));
                        gameFlow.ChangeFlow(GameFlowManager.FlowType.ActionSelect_BossBattle);
                    }

                    gameFlow.SetSubFlow(GameFlowManager.FlowType.BattleLose_Retry);
                    gameFlow.SetThirdFlow(GameFlowManager.FlowType.BattleLose_Finish);
                    break;

                case MasterChapterStrategyCard.CardType.Shop:
                    gameFlow.ChangeFlow(GameFlowManager.FlowType.ActionSelect_Shop);
                    break;

                case MasterChapterStrategyCard.CardType.Camp:
                    gameFlow.ChangeFlow(GameFlowManager.FlowType.ActionSelect_Camp);
                    break;

                case MasterChapterStrategyCard.CardType.Event:
                    gameFlow.ChangeFlow(GameFlowManager.FlowType.ActionSelect_Event);
                    break;
            }

            gameFlow.Exec();
        }

        /// <summary>
        /// Picks a battle ID by weighted lottery over LotRate. For example, with rates 30 and 70
        /// the total is 100, and Random.Range(0, 100) + 1 gives 1 to 100. A roll of 30 drops to 0
        /// on the first row and picks it, while 31 falls through to the second. An empty list, or
        /// rates that sum to 0, leaves the roll at 1 with nothing to subtract, so an error is
        /// logged and 0 is returned.
        /// </summary>
        private int LotBattle(int lotId)
        {
            List<MasterChapterBattleLotTable.Data> dataList = DataManager.I.MasterChapterBattleLotTable.Get(lotId);
            print("バトル抽選ID : " + lotId + " , 候補 : " + dataList.Count + "バトル");

            int total = 0;
            foreach (MasterChapterBattleLotTable.Data item in dataList)
            {
                total += item.LotRate;
            }

            int result = UnityEngine.Random.Range(0, total) + 1;
            foreach (MasterChapterBattleLotTable.Data item in dataList)
            {
                result -= item.LotRate;
                if (result <= 0)
                {
                    return item.BattleID;
                }
            }

            Debug.LogError("抽選エラー");
            return 0;
        }

        //--------------------------
        public override SceneID ID { get { return SceneID.ActionSelect; } }
        /// <summary>
        /// The profile, battle deck and config scenes are listed ahead of the base scene list;
        /// those are the screens opened from this scene's header.
        /// </summary>
        public override IEnumerable<SceneID> UseSceneIdList => new SceneID[] {
            SceneID.Profile,
            SceneID.BattleDeck,
            SceneID.Config,
        }.Concat(base.UseSceneIdList);

        public ActionSelectMapView MapView => mapView;

        public NewHeaderView HeaderView => headerView;
        public ActionSelectCardView CardView => cardView;
        public ActionSelectDeckView DeckView => deckView;

        public ObtainMoneyView MoneyView => moneyView;

        public ActionSelectTitleView TitleView => titleView;

        public ActionSelectInputController Input => input;

        /// <summary>
        /// Assigned in OnPreLoad. Until then the property holds its default value, and the card and
        /// reward methods that read it would fail.
        /// </summary>
        public MasterChapterTable.Data ChapterData { get; private set; } = default;
        public MasterChapterPhaseTable.Data PhaseData { get; private set; } = default;
    }
}
