/*
 * Runs the punishment show scene: it loads the punishment's master data, reaction script, story
 * script and assets, then drives play through StateManager state changes. OnAwake, OnPreLoad,
 * OnLoad, OnApply, OnSetup and OnStart are called in turn, and OnSetup registers every input, view
 * and state handler before OnStart picks the first state. The usual path is the story part, then
 * the start event, then a loop of card select, item use and punishment event until the turns run
 * out, then the finish event, which hands control back through GameFlowManager. The
 * punishmentData, scriptData and flag fields are shared by the handlers and coroutines. Each
 * transition sets the input controller to None, and the callback of the next opened view sets the
 * new input state.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Framework;
using Project.App.Adventure;
using Project.App.Punishment;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.UI;
using UnityEngine;

namespace Project.Scene
{
    /// <summary>
    /// お仕置きショーのシーン クラス
    /// </summary>
    public sealed class PunishmentScene : MainScene
    {
        [SerializeField] PunishmentScreenEffectView screenEffectView;
        [SerializeField] PunishmentMainView mainView;
        [SerializeField] PunishmentStatusView statusView;
        [SerializeField] PunishmentHandCardView handCardView;
        [SerializeField] PunishmentCardUseView cardUseView;
        [SerializeField] PunishmentFreeTouchView freeTouchView;
        [SerializeField] GuideView guideView;
        /// <summary>
        /// Hit tests against the character; callers pass screen positions scaled by 0.01 and get a
        /// body part back, or Parts.None when nothing is hit.
        /// </summary>
        [SerializeField] PunishmentCollisionRaycaster raycaster;
        /// <summary>
        /// Holds the story script that the load step initialises and ProcPunishmentBeforeAdv plays;
        /// FinishAdv reads its still and BGM lists afterwards.
        /// </summary>
        [SerializeField] ScriptManager beforeAdvScriptManager;
        [SerializeField] ScriptManager afterAdvScriptManager;
        [SerializeField] AdventureManager advManager;
        [SerializeField] AdventureInputController advInput;
        /// <summary>
        /// Its InputState decides which player actions are live; this class sets it to None during
        /// every transition so that input cannot start a second transition.
        /// </summary>
        [SerializeField] PunishmentInputController punishmentInput;
        [SerializeField] PunishmentTutorialController tutorial;

        /// <summary>
        /// お仕置きデータ
        /// </summary>
        PunishmentData punishmentData;
        /// <summary>
        /// リアクションスクリプトデータ
        /// </summary>
        PunishmentReactionScriptData scriptData;
        /// <summary>
        /// ゲームを挟む遷移か
        /// </summary>
        bool isTransitionBeforeMiniGame = default;
        /// <summary>
        /// ストーリーパートのシナリオID
        /// </summary>
        int beforeAdventureId;
        /// <summary>
        /// ストーリーパートのボイスID
        /// </summary>
        int punishmentVoiceId = 0;
        /// <summary>
        /// ストーリーをスキップしたか
        /// </summary>
        bool isStorySkip;
        /// <summary>
        /// フリータッチイベント呼び出し中か
        /// </summary>
        bool isPlayingFreeTouchEvent;

        public override SceneID ID => SceneID.Punishment;
        /// <summary>
        /// Adds the Config scene to the base list, because OnSetup and OnFinish look up ConfigScene
        /// through SceneManager.
        /// </summary>
        public override IEnumerable<SceneID> UseSceneIdList => new [] {SceneID.Config}.Concat(base.UseSceneIdList);
        /// <summary>
        /// Set in OnPreLoad from the local cache and used by both load routines to fetch the
        /// punishment table row.
        /// </summary>
        public int PunishmentID { get; private set; }

        /// <summary>
        /// These three are fetched from this GameObject in OnAwake, so they are null before OnAwake
        /// runs.
        /// </summary>
        public EventManager EventManager { get; private set; }
        public StateManager StateManager { get; private set; }
        public EffectManager EffectManager { get; private set; }
        public PunishmentMainView MainView => this.mainView;
        public PunishmentStatusView StatusView => this.statusView;
        public PunishmentHandCardView HandCardView => this.handCardView;
        public PunishmentFreeTouchView FreeTouchView => this.freeTouchView;
        public PunishmentCardUseView CardUseView => this.cardUseView;
        public PunishmentInputController Input => this.punishmentInput;
        /// <summary>
        /// Forwards to the still manager's current still, which is null until LoadStill has run
        /// during loading.
        /// </summary>
        public CharacterPunishmentStill PunishmentStill => this.advManager.PunishmentStillManager.Still;

        protected override void OnAwake()
        {
            // In free-touch-only mode the current BGM keeps playing; OnFinish uses the same
            // condition when it stops the BGM.
            if (!DataManager.I.Cache.Local.IsPunishmentFreeTouchOnly)
            {
                // BGMの停止
                // 非ミニゲームの場合通常ゲームやエクストラシナリオの最中に通るのでBGMを停止しておく必要がある
                SoundManager.I.StopBgm();
            }

            // These must be filled before OnSetup and OnStart, which call all three managers.
            this.EventManager = GetComponent<EventManager>();
            this.StateManager = GetComponent<StateManager>();
            this.EffectManager = GetComponent<EffectManager>();

            // Every view and the adventure manager are initialised here, before any data is
            // applied in OnApply or set up in OnSetup.
            this.mainView.Init();
            this.statusView.Init();
            this.handCardView.Init();
            this.cardUseView.Init();
            this.freeTouchView.Init();
            this.guideView.Init();
            this.advManager.Init();

            // Input starts disabled; it is only enabled later by view open callbacks or by state
            // handlers.
            this.punishmentInput.ChangeState(PunishmentInputController.State.None);
        }

        public override IEnumerator OnPreLoad()
        {
            // Only the id is read here; the data for it is fetched in OnLoad.
            this.PunishmentID = DataManager.I.Cache.Local.PunishmentID;
            yield break;
        }

        /// <summary>
        /// Normal play and every extra mode except ExtraAlbum use LoadPunishment with its story
        /// part; only ExtraAlbum uses LoadExtraPunishment, which loads no story script and leaves
        /// beforeAdventureId at 0.
        /// </summary>
        public override IEnumerator OnLoad()
        {
            if (!DataManager.I.Cache.Local.IsPlayingExtra)
            {
                yield return StartCoroutine(LoadPunishment());
            }
            else if (DataManager.I.Cache.Local.ExtraMode == LocalCacheData.ExtraPlayMode.ExtraAlbum)
            {
                yield return StartCoroutine(LoadExtraPunishment());
            }
            else
            {
                yield return StartCoroutine(LoadPunishment());
            }
        }

        public override void OnApply()
        {
            // Pushes the freshly built punishmentData into the status and hand views so that
            // turns, gauge and cards show before play starts.
            this.statusView.ApplyParam(this.punishmentData);
            this.handCardView.ApplyParam(this.punishmentData);
            this.advManager.ApplyAdvID(this.beforeAdventureId);
        }
        /// <summary>
        /// Runs once after loading and before OnStart, so every handler below is registered before
        /// the first state change.
        /// </summary>
        protected override void OnSetup()
        {
            // エクストラシナリオの場合はすぐに落としてやる
            if (DataManager.I.Cache.Local.ExtraMode == LocalCacheData.ExtraPlayMode.ExtraAlbum)
            {
                // ExtraAlbum has no story part, so the smoke and blur that SetupPunishmentStart
                // would turn on are turned on at once.
                this.EffectManager.SetActiveSmoke(true);
                this.EffectManager.SetActiveBlur(true);
                if (!DataManager.I.Cache.Local.IsPunishmentFreeTouchOnly)
                {
                    // The camera event is only prepared when OnStart will go to
                    // PunishmentStartEvent; free-touch-only goes straight to free touch instead.
                    EventManager.InitPunishmentStartCameraEvent();
                }
            }
            
            this.handCardView.Setup();
            this.mainView.Setup();
            this.statusView.Setup();
            this.advManager.Setup();
            this.punishmentInput.Setup();

            // お仕置きのシーン状態が変わったときのイベント登録
            this.StateManager.OnChangeState(state =>
            {
                switch (state)
                {
                    // ストーリーパート
                    case StateManager.State.PunishmentBeforeAdv:
                        StartCoroutine(ProcPunishmentBeforeAdv());
                        break;
                    // お仕置き開始イベント
                    case StateManager.State.PunishmentStartEvent:
                        StartCoroutine(ProcStartEvent());
                        break;
                    // カード選択
                    case StateManager.State.PunishmentCardSelect:
                        this.handCardView.Open(() =>
                        {
                            // While the tutorial is unfinished, opening the hand starts it or
                            // moves it one step on, and the input is not switched to CardSelect
                            // here.
                            if (!this.tutorial.IsFinished)
                            {
                                // チュートリアル再生中
                                if (tutorial.IsPlayingTutorial)
                                {
                                    tutorial.NextStep();
                                }
                                else
                                {
                                    tutorial.StartTutorial();
                                }
                                return; 
                            }
                            this.punishmentInput.ChangeState(PunishmentInputController.State.CardSelect);
                        });
                        break;
                    // アイテム使用
                    case StateManager.State.PunishmentUseItem:
                        // In the tutorial a tap moves the tutorial on instead of enabling item
                        // use.
                        this.cardUseView.Open(() =>
                        {
                            // チュートリアル時はタップで次へ
                            if (tutorial.IsPlayingTutorial)
                            {
                                tutorial.NextStep();
                                return;
                            }
                            
                            this.punishmentInput.ChangeState(PunishmentInputController.State.CardUse);
                        });
                        break;
                    // フリータッチ
                    case StateManager.State.PunishmentFreeTouch:
                        // Resets the free touch view before each open so earlier touch state does
                        // not carry over.
                        this.freeTouchView.Reset();
                        this.freeTouchView.Open(() =>
                        {
                            this.punishmentInput.ChangeState(PunishmentInputController.State.FreeTouch);
                        });
                        break;
                    // お仕置きイベント
                    case StateManager.State.PunishmentEvent:

                        // Input is turned off first; the item id comes from the
                        // cardUseView.ApplyParam call made when the card was selected.
                        this.punishmentInput.ChangeState(PunishmentInputController.State.None);
                        var item = DataManager.I.MasterPunishmentItem.Get(this.cardUseView.ItemID);
                        StartCoroutine(ProcPunishmentEvent(item, this.cardUseView.UsePos));
                        break;
                    // お仕置き終了イベント
                    case StateManager.State.PunishmentFinishEvent:
                        // Input stays off for the whole finish sequence, which ends by leaving the
                        // scene.
                        this.punishmentInput.ChangeState(PunishmentInputController.State.None);
                        StartCoroutine(ProcFinishEvent());
                        break;
                }
            });

            // ハートが動いたら
            this.statusView.OnChangeHeart(() =>
            {
                // 画面にエフェクトを流す
                this.screenEffectView.PlayEffect();
            });

            // ゲームメニュー呼び出し
            this.punishmentInput.OnOpenGameMenu(() =>
            {
                // In extra free-touch-only mode the game menu does not open.
                var local = DataManager.I.Cache.Local;
                if (local.IsPlayingExtra && local.IsPunishmentFreeTouchOnly) return;
                
                // カーソル音
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                
                // Saves the current input state so that resuming from the menu returns the player
                // to exactly that mode.
                var state = this.punishmentInput.InputState;
                this.punishmentInput.ChangeState(PunishmentInputController.State.None);
                
                GameMenuDialog dialog = null;
                // Extra play gets its own menu dialog; both dialogs are handled the same way after
                // this.
                if (local.IsPlayingExtra)
                {
                    dialog = DialogManager.I.InstantiateExtraGameMenuDialog();
                }
                else
                {
                    dialog = DialogManager.I.InstantiateGameMenuDialog();
                }
                // On resume the dialog closes and the saved input state returns.
                dialog.OnResume(() =>
                {
                    dialog.Close(null);
                    this.punishmentInput.ChangeState(state);
                });
            });

            // カードが選択されたら
            this.punishmentInput.OnSelectedItem(id =>
            {
                // During the tutorial only the item the tutorial expects is accepted; any other
                // pick is ignored with no sound and no state change.
                if (tutorial.IsPlayingTutorial && !tutorial.CheckPunishmentItem(id))
                {
                    return;
                }
                // カーソル音
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));
                
                // Input goes off, the use view takes the chosen master item, and only after the
                // hand has closed does the state move on to PunishmentUseItem.
                this.punishmentInput.ChangeState(PunishmentInputController.State.None);
                this.cardUseView.ApplyParam(DataManager.I.MasterPunishmentItem.Get(id));
                this.handCardView.Close(() =>
                {
                    StateManager.ChangeState(StateManager.State.PunishmentUseItem);
                });
            });

            // フリータッチが選択されたら
            this.punishmentInput.OnSelectedFreeTouch(() =>
            {
                // Free touch can only be chosen from card select; presses in any other state are
                // ignored.
                if (StateManager.CurrentState != StateManager.State.PunishmentCardSelect) return;
                
                // カーソル音
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                this.punishmentInput.ChangeState(PunishmentInputController.State.None);
                this.statusView.Close();
                // Shows the move, touch and cancel footer that free touch uses; OnCancelTouch
                // closes it again.
                this.guideView.ApplyParam(MasterGuideFooterConst.ROW.MoveAndTouchAndCancel);
                this.guideView.Open();
                this.handCardView.Close(() =>
                {
                    StateManager.ChangeState(StateManager.State.PunishmentFreeTouch);
                });
            });

            // ビューモードが選択されたら
            this.punishmentInput.OnSelectedViewMode(() =>
            {
                // View mode only changes the input state to PunishmentViewer and does not change
                // the StateManager state, which stays PunishmentCardSelect until OnCancelViewMode
                // reopens the hand.
                if (StateManager.CurrentState != StateManager.State.PunishmentCardSelect) return;
                
                // カーソル音
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                
                this.punishmentInput.ChangeState(PunishmentInputController.State.None);
                this.statusView.Close();
                this.handCardView.Close(() =>
                {
                    this.punishmentInput.ChangeState(PunishmentInputController.State.PunishmentViewer);
                });
            });

            // ストーリーがスキップされたら
            this.punishmentInput.OnSkipPunishment(() =>
            {
                // Input goes off at once; the confirm dialog's negative choice turns it back on as
                // CardSelect.
                this.punishmentInput.ChangeState(PunishmentInputController.State.None);
                
                // エクストラモードの場合は確認を経ずに実行
                if (DataManager.I.Cache.Local.IsPlayingExtra)
                {
                    // Extra play ends at once: the hand closes and the finish event starts with no
                    // dialog.
                    this.handCardView.Close(null);
                    StateManager.ChangeState(StateManager.State.PunishmentFinishEvent);
                    return;
                }
                // カーソル音
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                // Outside extra play a confirm dialog decides whether to finish now or go back to
                // card select.
                var dialog = DialogManager.I.InstantiatePunishmentSkipConfirmDialog();
                dialog.OnPositive(() =>
                {
                    // もし続ける選択肢をつくる場合は、決定音判定を下記に変更する
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    this.handCardView.Close(null);
                    StateManager.ChangeState(StateManager.State.PunishmentFinishEvent);
                    dialog.Close(null);
                });
                dialog.OnNegative(() =>
                {
                    // キャンセル音
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
                    
                    this.punishmentInput.ChangeState(PunishmentInputController.State.CardSelect);
                    dialog.Close(null);
                });
            });

            // アイテムが使われたら
            this.punishmentInput.OnUseItem((itemId, pos) =>
            {
                // タッチ位置の取得に失敗していてnoneならダルマ以外なので再度tap
                var part = this.raycaster.CheckHit(pos * 0.01f);
                // A miss leaves the input state as it was, so the player can tap again; for
                // example a tap at (500, 300) is tested at (5, 3).
                if(part == PunishmentReactionScriptData.Parts.None) return;
                
                // During the tutorial a hit on a part the tutorial does not expect is ignored the
                // same way.
                if (tutorial.IsPlayingTutorial && !tutorial.CheckPunishmentParts(part))
                {
                    return;
                }
                // On a valid hit, input goes off, the use view closes, and PunishmentEvent then
                // reads that view's ItemID and UsePos.
                this.punishmentInput.ChangeState(PunishmentInputController.State.None);
                this.cardUseView.Close(() =>
                {
                    StateManager.ChangeState(StateManager.State.PunishmentEvent);
                });
            });

            // カーソルが動いたら
            this.cardUseView.OnMoveCursor((itemId, pos) =>
            {
                // リアクションスコアを反映する
                var part = this.raycaster.CheckHit(pos * 0.01f);
                // As the cursor moves, the same damage calculation as the real event is run for
                // the current phase, item and part, and shown only as a preview image; the score
                // itself is not changed.
                var info = DamageCalculator.CalcDamage(this.scriptData, this.punishmentData.GamePhase, itemId, part);
                this.statusView.ApplyAddScoreImage(info.damage, this.punishmentData);
            });

            // カードを使うのをキャンセルされたら
            this.punishmentInput.OnCancelItemUse(() =>
            {
                // キャンセル音
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
                
                // リアクションスコアを反映しない
                this.statusView.ResetAddScoreImage();

                // Cancelling clears the preview and, after the use view closes, returns to card
                // select through the state handler.
                this.punishmentInput.ChangeState(PunishmentInputController.State.None);
                this.cardUseView.Close(() =>
                {
                    StateManager.ChangeState(StateManager.State.PunishmentCardSelect);
                });
            });

            // キャラクターをタップしたら
            this.punishmentInput.OnTouch(pos =>
            {
                // Taps are ignored while the cursor is hidden; HideCursorForFixedTime hides it
                // after each counted tap, which limits how often taps are taken.
                if(this.freeTouchView.IsHideCursor) return;

                var part = this.raycaster.CheckHit(pos * 0.01f);
                this.freeTouchView.HideCursorForFixedTime();
                // The touch effect is shown for every counted tap, even one that misses the
                // character.
                this.EffectManager.InstantiateTouchEffect(pos);

                if (part == PunishmentReactionScriptData.Parts.None)
                {
                    return;
                }
                
                // The sound plays for every hit, but a new reaction only starts when the previous
                // free touch reaction has finished.
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentFreeTouch));
                
                if(this.isPlayingFreeTouchEvent) return;
                StartCoroutine(ProcFreeTouchEvent(this.freeTouchView.TouchPos));
            });

            // タッチイベントをキャンセルしたら
            this.punishmentInput.OnCancelTouch(() =>
            {
                // Input goes off first; in extra free-touch-only mode cancelling leaves the scene
                // at once through GameFlowManager.
                this.punishmentInput.ChangeState(PunishmentInputController.State.None);
                
                var local = DataManager.I.Cache.Local;
                if (local.IsPlayingExtra && local.IsPunishmentFreeTouchOnly)
                {
                    GameFlowManager.I.Exec();
                    return;
                }
                
                // Otherwise the status view and footer swap back, and card select resumes once the
                // free touch view has closed.
                this.statusView.Open();
                this.guideView.Close();
                this.freeTouchView.Close(() =>
                {
                    StateManager.ChangeState(StateManager.State.PunishmentCardSelect);
                });
            });

            // ビューモードをキャンセルしたら
            this.punishmentInput.OnCancelViewMode(() =>
            {
                // Leaving view mode reopens the status and hand views, and input returns to
                // CardSelect when the hand is open.
                this.punishmentInput.ChangeState(PunishmentInputController.State.None);
                this.statusView.Open();
                this.handCardView.Open(() =>
                {
                    this.punishmentInput.ChangeState(PunishmentInputController.State.CardSelect);
                });
            });
            
            // The backlog hides the main view, and OnClosedBackLog shows it again.
            this.advManager.OnSelectedLog(() =>
            {
                mainView.Close();
            });
            
            this.advManager.OnSelectedSkip(() =>
            {
                // Only sets the flag; ProcPunishmentBeforeAdv checks it each frame and hands over
                // to SkipStory.
                this.isStorySkip = true;
            });

            this.advManager.OnClosedBackLog(() =>
            {
                mainView.Open();
            });
            
            // The main view is only reopened during the story states, so a title ending during
            // play does not bring it back.
            this.advManager.OnFinishTitle(() =>
            {
                // 平常時のみ
                if (StateManager.CurrentState == StateManager.State.PunishmentBeforeAdv ||
                    StateManager.CurrentState == StateManager.State.PunishmentAfterAdv)
                {
                    mainView.Open();
                }
            });

            // After the config screen closes, the message window picks up any opacity or text
            // colour change; OnFinish removes this handler by passing null.
            SceneManager.I.Get<ConfigScene>().OnCloseConfig(() =>
            {
                this.advManager.MessageView.UpdateWindowOpacity();
                this.advManager.MessageView.UpdateTextColor();
            });
        }

        /// <summary>
        /// Chooses the first state: every mode except ExtraAlbum starts with the story part;
        /// ExtraAlbum starts with the start event, or goes straight to free touch with its footer
        /// when it is free-touch-only.
        /// </summary>
        public override void OnStart()
        {
            // エクストラシナリオ以外の場合
            if(DataManager.I.Cache.Local.ExtraMode != LocalCacheData.ExtraPlayMode.ExtraAlbum)
            {
                StateManager.ChangeState(StateManager.State.PunishmentBeforeAdv);
                return;
            }
            // フリータッチのみ
            if (!DataManager.I.Cache.Local.IsPunishmentFreeTouchOnly)
            {
                this.StateManager.ChangeState(StateManager.State.PunishmentStartEvent);
                return;
            }
            
            this.guideView.ApplyParam(MasterGuideFooterConst.ROW.MoveAndTouchAndCancel);
            this.guideView.Open();
            StateManager.ChangeState(StateManager.State.PunishmentFreeTouch);
        }

        public override void OnFinish()
        {
            // Time.timeScale is set back to 1 so the next scene runs at normal speed.
            Time.timeScale = 1;
            
            // Removes the config close handler registered in OnSetup, since this scene is going
            // away.
            SceneManager.I.Get<ConfigScene>().OnCloseConfig(null);
            
            // The BGM is kept in free-touch-only mode, the same rule as in OnAwake.
            if (!DataManager.I.Cache.Local.IsPunishmentFreeTouchOnly)
            {
                SoundManager.I.StopBgm();
            }
            SoundManager.I.StopAllVoice();
            AssetLoader.I.UnloadAssetBundle();
        }
        
        /// <summary>
        /// Passes an input device change on to each view that shows input prompts.
        /// </summary>
        public override void OnChangeInputInterface()
        {
            guideView.OnChangeInputInterface();
            mainView.OnChangeInputInterface();
            handCardView.OnChangeInputInterface();
            advManager.OnChangeInputInterface();
        }
        
        /// <summary>
        /// Builds all game data for a normal run and loads the story script, then returns only when
        /// assets are loaded and the story script has finished initialising.
        /// </summary>
        IEnumerator LoadPunishment()
        {
            // データのロード
            var data = DataManager.I.MasterPunishmentTable.Get(this.PunishmentID);
            var cache = DataManager.I.Cache;
            var targetCharaId = data.TargetCharacterID;

            // お仕置きボイス
            var voiceData = DataManager.I.MasterPunishmentVoice.Get(data.TargetCharacterID, data.PlayerCharacterID);
            var targetCharaResource = DataManager.I.MasterCharacterResource.Get(targetCharaId);
            // The same voice lookup is done again in LoadPunishmentVoice, which sets this field a
            // second time.
            punishmentVoiceId = voiceData.ID;
            
            // リアクションデータのロード
            this.scriptData = new PunishmentReactionScriptData();
            this.scriptData.Load(data.ScriptRID);

            // 自機ランクによってターンと道具が変わる
            var rank = cache.System.PlayerRank;
            // The number of turns comes from the player rank's row in the turn table.
            var remainTurn = DataManager.I.MasterPunishmentTurn.Get(rank).Turn;

            // 自機ランクに応じて必要な道具を持たせる
            var haveItemList = new List<PunishmentItemData>();
            // Gives every item whose required rank is at or below the player's rank; with rank 3,
            // items needing rank 1 to 3 are included and an item needing rank 4 is left out.
            foreach (var itemData in DataManager.I.MasterPunishmentItem.GetAll())
            {
                if (rank >= itemData.PlayerRank)
                {
                    haveItemList.Add(new PunishmentItemData(itemData.ID));
                }
            }

            // データを作る
            punishmentData = new PunishmentData(remainTurn, data.GaugeMax, data.Gauge2ndBorder, data.Gauge3rdBorder, haveItemList);

            // データの個性
            var transitionData = DataManager.I.MasterPunishmentTransitionPattern.Get(data.TransitionPatternID);
            // The transition pattern decides whether ProcPunishmentBeforeAdv fades to black before
            // the punishment begins.
            isTransitionBeforeMiniGame = transitionData.IsTransitionBefore;
            beforeAdventureId = data.BeforeADVID;

            var advData = DataManager.I.MasterAdventureTable.Get(data.BeforeADVID);
            // The story script is loaded now so its resource id list is ready to request in the
            // loop below.
            beforeAdvScriptManager.LoadScript(advData.ScriptRID);

            // プレハブのロード
            AssetLoader.I.LoadAsset(data.PrefabRID);

            // ぼかし絵のロード
            AssetLoader.I.LoadAsset(targetCharaResource.PunishmentBlurSpriteRID);
            
            // リソースをロード
            foreach (var id in this.beforeAdvScriptManager.GetResourceIDList())
            {
                AssetLoader.I.LoadAsset(id);
            }
            
            // 各種音声をロード
            StartCoroutine(LoadPunishmentSound());
            // The two sound loaders run as separate coroutines and are not awaited; the voice
            // loader waits for the still by itself.
            StartCoroutine(LoadPunishmentVoice(data.TargetCharacterID, data.PlayerCharacterID));

            // ロード
            while (AssetLoader.I.IsLoading) yield return null;
            
            // The still is loaded while the story plays, but stays hidden until
            // SetupPunishmentStart shows it.
            advManager.PunishmentStillManager.LoadStill(data.PrefabRID);
            advManager.PunishmentStillManager.HideStill();
            // The blur sprite can only be fetched after the loading wait above has finished.
            this.EffectManager.AttachBlurSprite(AssetLoader.I.GetSprite(targetCharaResource.PunishmentBlurSpriteRID));

            // 前シナリオを読み起こす
            while (!this.beforeAdvScriptManager.IsCompleteInitialize)
            {
                // ExecScript is called once per frame until the script reports that initialisation
                // is complete, so the story is ready before OnStart.
                this.beforeAdvScriptManager.ExecScript();
                yield return null;
            }
        }

        /// <summary>
        /// Builds the same game data as LoadPunishment but with no story script, transition pattern
        /// or beforeAdventureId, and shows the still at once because play starts directly with the
        /// punishment.
        /// </summary>
        IEnumerator LoadExtraPunishment()
        {
            // データのロード
            var data = DataManager.I.MasterPunishmentTable.Get(this.PunishmentID);
            var cache = DataManager.I.Cache;
            var targetCharaResource = DataManager.I.MasterCharacterResource.Get(data.TargetCharacterID);

            // リアクションデータのロード
            this.scriptData = new PunishmentReactionScriptData();
            this.scriptData.Load(data.ScriptRID);

            // 自機ランクによってターンと道具が変わる
            var rank = cache.System.PlayerRank;
            var remainTurn = DataManager.I.MasterPunishmentTurn.Get(rank).Turn;

            // 自機ランクに応じて必要な道具を持たせる
            var haveItemList = new List<PunishmentItemData>();
            foreach (var itemData in DataManager.I.MasterPunishmentItem.GetAll())
            {
                if (rank >= itemData.PlayerRank)
                {
                    haveItemList.Add(new PunishmentItemData(itemData.ID));
                }
            }

            // データを作る
            punishmentData = new PunishmentData(remainTurn, data.GaugeMax, data.Gauge2ndBorder, data.Gauge3rdBorder, haveItemList);
            
            // プレハブのロード
            AssetLoader.I.LoadAsset(data.PrefabRID);

            // ぼかし絵のロード
            AssetLoader.I.LoadAsset(targetCharaResource.PunishmentBlurSpriteRID);
            
            // 各種音声をロード
            StartCoroutine(LoadPunishmentSound());
            StartCoroutine(LoadPunishmentVoice(data.TargetCharacterID, data.PlayerCharacterID));

            // ロード
            while (AssetLoader.I.IsLoading) yield return null;
            // Fetched after the loading wait so that the sprite exists.
            this.EffectManager.AttachBlurSprite(AssetLoader.I.GetSprite(targetCharaResource.PunishmentBlurSpriteRID));

            // おしおきキャラ
            advManager.PunishmentStillManager.LoadStill(data.PrefabRID);
            // Shown here instead of in SetupPunishmentStart, because ExtraAlbum never runs that
            // method.
            advManager.PunishmentStillManager.ShowStill();
        }

        /// <summary>
        /// Requests the start, finish, slime and quit voices plus three variants of six reaction
        /// voice kinds, which is 22 requests, then gives the ids to the still's voice player.
        /// </summary>
        IEnumerator LoadPunishmentVoice(int targetCharaId, int playerCharaId)
        {
            // お仕置きボイス
            var punishmentVoiceData = DataManager.I.MasterPunishmentVoice.Get(targetCharaId, playerCharaId);
            punishmentVoiceId = punishmentVoiceData.ID;

            // お仕置き中のボイスセットをロード
            AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterPunishmentStartVoiceRID(targetCharaId, playerCharaId));
            AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterPunishmentFinishVoiceRID(targetCharaId, playerCharaId));
            AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterPunishmentUseSlimeVoiceRID(targetCharaId, playerCharaId));
            AssetLoader.I.LoadAsset(VoiceManager.I.GetPlayingCharacterQuitVoiceRID());
            
            // 汎用はめ込み式ボイスをロードしておく
            for (int i = 0; i < 3; i++)
            {
                // Variants 0, 1 and 2 of each kind are requested, keyed by the punishment voice id
                // found above.
                AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterPunishmentSighVoiceRID(punishmentVoiceId, i));
                AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterPunishmentFreeTapVoiceRID(punishmentVoiceId, i));
                AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterPunishmentIdleVoiceRID(punishmentVoiceId, i));
                AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterPunishmentVeryLikeVoiceRID(punishmentVoiceId, i));
                AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterPunishmentLikeVoiceRID(punishmentVoiceId, i));
                AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterPunishmentDisLikeVoiceRID(punishmentVoiceId, i));
            }

            // ロード
            while (AssetLoader.I.IsLoading) yield return null;
            
            // The still is created by LoadStill in the parent load coroutine after its own loading
            // wait, so this coroutine polls until it exists.
            while (advManager.PunishmentStillManager.Still == null)
            {
                yield return null;
            }

            // Then it polls again until the still's voice player exists, because
            // SetPunishmentVoiceIDs below is called on it.
            while (advManager.PunishmentStillManager.Still.PunishmentVoicePlayer == null)
            {
                yield return null;
            }
            
            // まだasset内容は使ってないけど、リソースをロード済みかの情報を登録
            advManager.PunishmentStillManager.Still.PunishmentVoicePlayer.SetPunishmentVoiceIDs(targetCharaId, playerCharaId, punishmentVoiceId);
        }

        /// <summary>
        /// Requests the punishment BGM and every sound effect the scene plays, then waits until the
        /// asset loader is idle.
        /// </summary>
        IEnumerator LoadPunishmentSound()
        {
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.PunishmentBgmRID));
            
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
            // お仕置き開始ジングル
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentStart));
            // お仕置き終了ジングル
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentFinishJIngle));
            
            // カード選択
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ButtonHold));

            // お仕置き中
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentFreeTouch));

            // アイテム
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentUseIce));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentUseFeather));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentUseRoller));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentUseChemical));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentUseHand));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentUseBall));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentUseSlime));

            // リアクション後
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentAddGauge));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentAddHeart));

            while (AssetLoader.I.IsLoading) yield return null;
        }

        /// <summary>
        /// Plays the story one ExecScript per frame; if a skip is flagged, SkipStory takes over and
        /// this coroutine stops at once.
        /// </summary>
        IEnumerator ProcPunishmentBeforeAdv()
        {
            // 前シナリオを再生する
            while (!this.beforeAdvScriptManager.IsEnd)
            {
                if (this.isStorySkip)
                {
                    StartCoroutine(SkipStory());
                    yield break;
                }
                this.beforeAdvScriptManager.ExecScript();
                yield return null;
            }

            // When the story ends, input, the adventure view and the main view are all closed
            // before the punishment begins.
            this.advInput.ChangeState(AdventureInputController.State.None);
            this.advManager.Close();
            this.mainView.Close();
            
            // 遷移を挟むならここで黒塗りにする
            if (isTransitionBeforeMiniGame)
            {
                // With a transition, the screen fades to black over 0.5 seconds,
                // SetupPunishmentStart runs while it is black, and then the screen fades back in.
                SceneManager.I.Get<TransitionScene>().ChangeTransition(TransitionScene.TransitionType.Animation);
                yield return StartCoroutine(SceneManager.I.Transition.FadeOut(0.5f));

                // 黒塗り中に必要な情報を書き換える
                SetupPunishmentStart();

                yield return StartCoroutine(SceneManager.I.Transition.FadeIn(0.5f));
            }

            // 状態を変える
            StateManager.ChangeState(StateManager.State.PunishmentStartEvent);
        }

        /// <summary>
        /// Fades to black and back whatever the transition pattern says, with the punishment setup
        /// done in between, then starts the start event like a normal story ending.
        /// </summary>
        IEnumerator SkipStory()
        {
            this.advInput.ChangeState(AdventureInputController.State.None);
            yield return StartCoroutine(SceneManager.I.Transition.FadeOut(0.5f));
            
            this.advManager.MessageView.Close();
            this.mainView.Close();
            
            // 黒塗り中に必要な情報を書き換える
            SetupPunishmentStart();

            yield return StartCoroutine(SceneManager.I.Transition.FadeIn(0.5f));
            
            // 状態を変える
            StateManager.ChangeState(StateManager.State.PunishmentStartEvent);
        }

        /// <summary>
        /// Meant to run while the screen is black: it clears the story, stops voice and BGM, and
        /// shows the still, smoke and blur.
        /// </summary>
        void SetupPunishmentStart()
        {
            advManager.Clear();
            
            SoundManager.I.StopAllVoice();
            SoundManager.I.StopBgm();
            
            // おしおきキャラが出てくる
            advManager.PunishmentStillManager.ShowStill();

            // 煙を出す
            EffectManager.SetActiveSmoke(true);
            
            // ぼかしを出す
            EffectManager.SetActiveBlur(true);

            // カメライベント
            EventManager.InitPunishmentStartCameraEvent();

            // 実質的にフェードイン用
            SceneManager.I.Get<TransitionScene>().ChangeTransition(TransitionScene.TransitionType.SingleColor);
        }

        /// <summary>
        /// Plays the opening in a fixed order, waiting for each event to end: the camera event with
        /// the start voice, the status view and start event, the BGM, then the end of any voice
        /// before idle voices begin and card select opens.
        /// </summary>
        IEnumerator ProcStartEvent()
        {
            // お仕置き開始気カメライベント
            EventManager.PlayPunishmentStartCameraEvent();
            // The start voice begins together with the camera event.
            advManager.PunishmentStillManager.Still.PunishmentVoicePlayer.StartPanishmentVoice();
            while (EventManager.IsPlaying)
            {
                yield return null;
            }
            
            // ステータスを表示させる
            statusView.Open();

            // ほすいスライムをステータス上へ
            EventManager.PlayPunishmentStartEvent();
            while (EventManager.IsPlaying)
            {
                yield return null;
            }

            // お仕置きBGMスタート
            SoundManager.I.PlayBgm(DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.PunishmentBgmRID), false, true);

            // ほすいスライムのボイスが流れ終わる前に、おしおきキャラの起床ボイスかねじ込まれるのを防ぐ
            while (SoundManager.I.IsPlayingVoice())
            {
                // Waits for the current voice to finish before starting the idle voice loop.
                yield return null;
            }
            
            // おしおきキャラのアイドルセリフを時々流す
            StartCoroutine(advManager.PunishmentStillManager.Still.PunishmentVoicePlayer.PlayPunishmentIdleVoiceUpdate());
            
            // メインビューを表示させる(操作可)
            mainView.Open();
            
            // カード選択状態へ
            StateManager.ChangeState(StateManager.State.PunishmentCardSelect);
        }

        /// <summary>
        /// Plays one item use: it spends a turn, computes and adds the damage, plays the reaction,
        /// voices, effects and item event, then returns to card select or goes to the finish event.
        /// </summary>
        IEnumerator ProcPunishmentEvent(MasterPunishmentItem.Data itemData, Vector2 pos)
        {
            // おしおきキャラの起床ボイスやSIGHボイスが起動前に流れてしまうのを防ぐ(無効にはならないようにして)
            advManager.PunishmentStillManager.Still.PunishmentVoicePlayer.SetPunishmentStep(GetPunishmentStep() - 1);
            
            // 残りターン減算
            punishmentData.SubRemainTurn();
            // The turn is spent before the damage is applied, so the status shows the new count at
            // once.
            statusView.ApplyTurn(punishmentData.RemainTurn);
            
            // キャラのタッチ判定
            var part = raycaster.CheckHit(pos * 0.01f);
            
            // 計算
            var info = DamageCalculator.CalcDamage(scriptData, punishmentData.GamePhase, itemData.ID, part);

            // The score and phase are saved before adding so the gauge animation and the heart
            // check below can compare them.
            var before = punishmentData.Score;
            var beforePhase = punishmentData.GamePhase;
            
            // 加算
            punishmentData.AddScore(info.damage);
            
            var after = punishmentData.Score;
            
            statusView.ResetAddScoreImage();
            statusView.PlayChangeScore(before, after, punishmentData);

            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentAddGauge));

            // リアクションの表示
            advManager.PunishmentStillManager.PlayReaction(info.reactionType);

            // The heart sound plays only when this item's damage moved the game into a new phase.
            if (beforePhase != punishmentData.GamePhase)
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentAddHeart));
            }
            
            // A slime item plays its own voice; every other item plays the voice for the reaction
            // type.
            if (itemData.EventType == MasterPunishmentItem.EventType.Slime)
            {
                advManager.PunishmentStillManager.Still.PunishmentVoicePlayer.PlayPunishmenUseSlimeVoice();
            }
            else
            {
                advManager.PunishmentStillManager.Still.PunishmentVoicePlayer.PlayReactionVoice(info.reactionType);
            }

            // Set again after the score was added, so a phase change counts; if the gauge is now
            // full, the step is GamePhase + 1 and this sets GamePhase.
            advManager.PunishmentStillManager.Still.PunishmentVoicePlayer.SetPunishmentStep(GetPunishmentStep() - 1);

            EffectManager.InstantiateJudgeEffect(info.reactionType, pos);

            // Each item type plays its own event and sound; feather, hand and roll events use the
            // touch position, and slime turns on the slime when its event calls back.
            switch (itemData.EventType)
            {
                case MasterPunishmentItem.EventType.Ice:
                    EventManager.PlayUseCardIceEvent();
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentUseIce));
                    break;
                case MasterPunishmentItem.EventType.Feather:
                    EventManager.PlayUseCardFeatherEvent(pos);
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentUseFeather));
                    break;
                case MasterPunishmentItem.EventType.Hand:
                    EventManager.PlayUseCardHandEvent(pos);
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentUseHand));
                    break;
                case MasterPunishmentItem.EventType.Roll:
                    EventManager.PlayUseCardRollEvent(pos);
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentUseRoller));
                    break;
                case MasterPunishmentItem.EventType.Chemical:
                    EventManager.PlayUseCardChemicalEvent();
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentUseChemical));
                    break;
                case MasterPunishmentItem.EventType.Ball:
                    EventManager.PlayUseCardBallEvent();
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentUseBall));
                    break;
                case MasterPunishmentItem.EventType.Slime:
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentUseSlime));
                    EventManager.PlayUseCardSlimeEvent(() =>
                    {
                        // こすったら届くよの演出が出きったら
                        advManager.PunishmentStillManager.SetEnabledSlime(true);
                    });
                    break;
            }
            
            // Waits until the item event has finished before the phase and cards are updated.
            while (EventManager.IsPlaying)
            {
                yield return null;
            }

            // アイテム使用後最後のターンに到達してしまった場合、残りの体力ゲージアニメーションのSEが混じるのを防止
            if (punishmentData.RemainTurn <= 0)
            {
                // On the last turn the coroutine also waits for the voice to end before the finish
                // event starts.
                while (SoundManager.I.IsPlayingVoice())
                {
                    yield return null;
                }
            }

            
            //効果適用後にゲームフェイズとカードの情報を変更しておけば、何かしらイベントがあっても、
            //再生完了通知が即発火しても、次のターン移行でセットしてももう一度同じイベントは再生されない

            // 要望で演出終了後にゲームフェイズを変更することになった
            advManager.PunishmentStillManager.ApplyGamePhase(punishmentData.GamePhase);

            // 使ったので直しておく
            punishmentData.UseItem(cardUseView.ItemID);
            // 開いていても開いていなくてもButton周りの更新処理は必要なのでApplyParam
            handCardView.ApplyParam(punishmentData);
            
            // 実質idleを再生
            advManager.PunishmentStillManager.PlayWait();

            // No turns left leads to the finish event; otherwise card select opens again.
            if (punishmentData.RemainTurn <= 0)
            {
                // ターンが０なら終了
                StateManager.ChangeState(StateManager.State.PunishmentFinishEvent);
            }
            else
            {
                StateManager.ChangeState(StateManager.State.PunishmentCardSelect);
            }
        }

        /// <summary>
        /// Plays one free touch reaction, the Like reaction with a free tap voice, and returns to
        /// the wait animation when the voice ends; the flag stops OnTouch from starting another
        /// meanwhile.
        /// </summary>
        IEnumerator ProcFreeTouchEvent(Vector2 pos)
        {
            isPlayingFreeTouchEvent = true;

            // 「もっとー」
            advManager.PunishmentStillManager.PlayReaction(PunishmentReactionScriptData.ReactionType.Like);
            
            // タッチボイス
            advManager.PunishmentStillManager.Still.PunishmentVoicePlayer.PlayPunishmentFreeTapVoice();

            while (SoundManager.I.IsPlayingVoice())
            {
                yield return null;
            }
            
            // タッチ前のActionに戻す
            advManager.PunishmentStillManager.PlayWait();
            
            isPlayingFreeTouchEvent = false;
        }

        /// <summary>
        /// Ends the punishment: it records progress and achievements in normal play, plays the
        /// finish motion, voice and event, waits for them and for the status view to close, records
        /// extra unlocks, and hands control to GameFlowManager.
        /// </summary>
        IEnumerator ProcFinishEvent()
        {
            // ビュー終わらす
            this.mainView.Close();
            
            if (!DataManager.I.Cache.Local.IsPlayingExtra)
            {
                var gameCache = DataManager.I.Cache.Game;
                // The reached step, which counts one higher when the gauge is full, is stored for
                // the current chapter.
                gameCache.Result.SetPunishmentProgressStep(gameCache.Chapter, GetPunishmentStep());
                
                // チュートリアル時だと、AchievementManagerがnullなのでnull合体チェック
                if (AchievementManager.I != null)
                {
                    // 実績：作戦決行回数
                    AchievementManager.I.AchievePunishmentPlayCount();
                    // The perfect achievement needs the score to have reached ScoreMax.
                    if (this.punishmentData.ScoreMax <= this.punishmentData.Score)
                    {
                        // 実績：お仕置き完遂
                        AchievementManager.I.AchievePunishmentPerfect();
                    }
                }
            }

            // 終了
            advManager.PunishmentStillManager.PlayFinish();
            // The finish voice and event start together with the finish motion, and the waits
            // below cover both.
            advManager.PunishmentStillManager.Still.PunishmentVoicePlayer.FinishPunishmentVoice();
            EventManager.PlayPunishmentFinishEvent();
            
            var cache = DataManager.I.Cache;
            var masterChapter = DataManager.I.MasterChapterTable.Get(cache.Game.CharacterID, cache.Game.Chapter);

            while (EventManager.IsPlaying)
            {
                yield return null;
            }
            
            // ボイス終わりまで待つ
            while (SoundManager.I.IsPlayingVoice())
            {
                yield return null;
            }

            // The flag is set by the close callback and polled below, so FinishAdv runs only after
            // the status view has fully closed.
            bool isClosedView = false;
            // ステータス画面を消す
            statusView.Close(() =>
            {
                isClosedView = true;
            });

            while (!isClosedView)
            {
                yield return null;
            }
            // Unlocks are recorded before GameFlowManager.Exec moves on.
            FinishAdv();

            GameFlowManager.I.Exec();
        }

        /// <summary>
        /// Records extra unlocks: the story as read when its id is positive, which ExtraAlbum's 0
        /// is not, the stills and BGM the story used, and the punishment voice when its id is
        /// positive.
        /// </summary>
        void FinishAdv()
        {
            if (0 < beforeAdventureId)
            {
                DataManager.I.Cache.System.Extra.ReadAdv(beforeAdventureId);
            }

            foreach (var id in this.beforeAdvScriptManager.StillIDList)
            {
                DataManager.I.Cache.System.Extra.LookedStill(id);
            }

            foreach (var id in this.beforeAdvScriptManager.BgmIDList)
            {
                DataManager.I.Cache.System.Extra.PlayedBgmFromRid(id);
            }

            if (0 < this.punishmentVoiceId)
            {
                DataManager.I.Cache.System.Extra.PlayedPunishmentVoice(punishmentVoiceId);
            }
        }
        
        /// <summary>
        /// Returns the current game phase, plus one once the gauge is full; with ScoreMax 100 and
        /// GamePhase 3, a score of 100 gives 4 and a score of 99 gives 3.
        /// </summary>
        int GetPunishmentStep()
        {
            return punishmentData.ScoreMax <= punishmentData.Score ? punishmentData.GamePhase+1 : punishmentData.GamePhase;
        }
    }
}
