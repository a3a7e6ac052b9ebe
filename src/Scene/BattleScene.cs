/*
 * Drives one battle from loading to result. It gets the manager components on this object, loads
 * the stage and the character, effect, unit, voice and sound assets through AssetLoader, and wires
 * input and manager callbacks to views, sounds and events. OnPreLoad finds the stage's
 * BattleField, which every later hook relies on. StateManager changes then start the phase
 * coroutines: BattleStart runs the intro, Battle runs the per-frame update loop until
 * ResultManager reports a result, and Finish plays the outcome and hands control to
 * GameFlowManager. Input is set to None while dialogs and events run, and timeScale is recomputed
 * from battleSpeed after them.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Project.Common;
using Project.UI;
using Project.App.Battle;
using Project.Data;
using Project.Db;
using Project.Define;

namespace Project.Scene
{
    /// <summary>
    /// バトルシーン
    /// </summary>
    public sealed class BattleScene : MainScene
    {
        /// <summary>
        /// Scene references assigned in the Unity inspector. OnAwake calls Init on several of them
        /// and OnSetup attaches handlers, so leaving any of them unassigned throws at startup.
        /// </summary>
        [SerializeField]
        BattleView battleView;

        [SerializeField]
        BattleHeaderView headerView;

        [SerializeField]
        NewHeaderView gameOverHeaderView;

        [SerializeField]
        BattlePlayerManaView manaView;

        [SerializeField]
        BattlePlayerCardView cardView;

        [SerializeField]
        BattlePlayerSkillView skillView;

        [SerializeField]
        BattleUnitDesciptView descriptView;

        [SerializeField]
        BattleSpeedView speedView;

        [SerializeField]
        BattleGuideView battleGuideView;

        /// <summary>
        /// Used only for the fade-out before the dialog shown after a loss. OnAwake hides it.
        /// </summary>
        [SerializeField]
        SingleColorTransition transition;

        /// <summary>
        /// Shows the lotted bonus cards. It is filled in OnApply but stays hidden until the
        /// positive choice of the dialog shown after a loss opens it.
        /// </summary>
        [SerializeField]
        RewardUnitSelectView unitSelectView;

        /// <summary>
        /// Opened only when adding a bonus unit pushes the deck over its limit. OnAwake hides it.
        /// </summary>
        [SerializeField]
        DeckOverDeleteView deleteView;

        /// <summary>
        /// Footer guide. Handlers close it while a dialog is open and reopen it when the dialog is
        /// cancelled or the menu closes.
        /// </summary>
        [SerializeField]
        GuideView guideView;

        /// <summary>
        /// Given both base positions in InitCamera, then driven by the full-screen, zoom and move
        /// input handlers.
        /// </summary>
        [SerializeField]
        CameraController cameraController;

        /// <summary>
        /// Handlers set its state to None before dialogs, menus and events, then back to Battle,
        /// BonusCardSelect or Delete afterwards, depending on the step.
        /// </summary>
        [SerializeField]
        BattleInputController input;

        /// <summary>
        /// IsFinished selects the tutorial's initial mana, the tutorial hand and the tutorial start
        /// in ProcGameMain. Its step checks gate summons and overrides, and its NextStep calls
        /// advance the steps.
        /// </summary>
        [SerializeField]
        BattleTutorialController tutorial;

        /// <summary>ボーナスカード数</summary>
        private const int BonusCardNum = 3;

        /// <summary>
        /// Starting value only. InitGame overwrites it from the saved speed-up flag, and every
        /// place that resumes play turns it into Time.timeScale through GetTimeScale.
        /// </summary>
        private BattleSpeed battleSpeed = BattleSpeed.NormalSpeed;

        /// <summary>
        /// BGM chosen in LoadCharacter: the enemy character's boss BGM when one exists, otherwise
        /// the normal battle BGM. ProcGameMain starts it.
        /// </summary>
        private int bgmRid;

        // プレイヤーキャラID
        private int playerCharacterId = -1;

        // エネミーキャラID
        private int enemyCharacterId = -1;

        // 敵スキルが発動者もいたらtrue
        private bool isActivetedEnemySkill;

        // BGM変更　済みならtrue
        private bool isChangedBGM;

        // 戦闘終了　済みならtrue
        private bool isFinishedBattle;

        // バトル情報
        private MasterBattleTable.Data masterBattle;

        // ボーナスカード情報
        private RewardData bonusData;

        /// <summary>
        /// シーンID
        /// </summary>
        public override SceneID ID { get { return SceneID.Battle; } }

        /// <summary>
        /// 使用シーン一覧を取得
        /// </summary>
        public override IEnumerable<SceneID> UseSceneIdList
        {
            // Built anew on every read. The three extra scenes come first, followed lazily by the
            // base list through Concat.
            get
            {
                SceneID[] others = new SceneID[]
                {
                    SceneID.Profile,
                    SceneID.BattleDeck,
                    SceneID.Config,
                };
                return others.Concat(base.UseSceneIdList);
            }
        }

        /// <summary>
        /// 戦闘結果管理クラス
        /// </summary>
        public ResultManager ResultManager { get; private set; }

        /// <summary>
        /// カード管理クラス
        /// </summary>
        public CardManager CardManager { get; private set; }

        /// <summary>
        /// スキル管理クラス
        /// </summary>
        public SkillManager SkillManager { get; private set; }

        /// <summary>
        /// マナ管理クラス
        /// </summary>
        public ManaManager ManaManager { get; private set; }

        /// <summary>
        /// ステート管理クラス
        /// </summary>
        public StateManager StateManager { get; private set; }

        /// <summary>
        /// ユニット管理クラス
        /// </summary>
        public UnitManager UnitManager { get; private set; }

        /// <summary>
        /// イベント管理クラス
        /// </summary>
        public EventManager EventManager { get; private set; }

        /// <summary>
        /// 戦闘管理クラス
        /// </summary>
        public CombatManager CombatManager { get; private set; }

        /// <summary>
        /// UI管理クラス
        /// </summary>
        public UIManager UIManager { get; private set; }

        /// <summary>
        /// エフェクト管理クラス
        /// </summary>
        public EffectManager EffectManager { get; private set; }

        /// <summary>
        /// 戦闘フィールドクラスクラス
        /// </summary>
        public BattleField BattleField { get; private set; }

        /// <summary>
        /// Read-only accessors over the inspector references. This scene instance is passed to
        /// UnitManager.Setup, to skill activation and to ResultManager.CheckResult, so code holding
        /// it can reach the views here.
        /// </summary>
        public BattleHeaderView HeaderView
        {
            get { return headerView; }
        }

        public NewHeaderView GameOverHeaderView
        {
            get { return gameOverHeaderView; }
        }

        public BattleView BattleView
        {
            get { return battleView; }
        }

        public BattlePlayerManaView ManaView
        {
            get { return manaView; }
        }

        public BattlePlayerCardView CardView
        {
            get { return cardView; }
        }

        public BattlePlayerSkillView SkillView
        {
            get { return skillView; }
        }

        public BattleSpeedView SpeedView
        {
            get { return speedView; }
        }

        public BattleGuideView BattleGuideView
        {
            get { return battleGuideView; }
        }

        public RewardUnitSelectView UnitSelectView
        {
            get { return unitSelectView; }
        }

        public DeckOverDeleteView DeleteView
        {
            get { return deleteView; }
        }

        public BattleInputController Input
        {
            get { return input; }
        }

        /// <summary>
        /// 起動時に通知
        /// </summary>
        protected override void OnAwake()
        {
            // Every manager is expected on this scene's own GameObject. GetComponent returns null
            // for a missing one, and the first use of it, for example StateManager.ChangeState in
            // OnPreLoad, would then throw.
            ResultManager = GetComponent<ResultManager>();
            CardManager = GetComponent<CardManager>();
            SkillManager = GetComponent<SkillManager>();
            StateManager = GetComponent<StateManager>();
            UnitManager = GetComponent<UnitManager>();
            ManaManager = GetComponent<ManaManager>();
            EventManager = GetComponent<EventManager>();
            CombatManager = GetComponent<CombatManager>();
            UIManager = GetComponent<UIManager>();
            EffectManager = GetComponent<EffectManager>();

            // Each view is initialised once here, before the Setup and ApplyParam calls made in
            // the later hooks.
            battleView.Init();
            unitSelectView.Init();
            deleteView.Init();
            guideView.Init();
            battleGuideView.Init();
            gameOverHeaderView.Init();

            // These overlays start hidden. The lose path and the deck-over path open the two
            // reward views, and the lose path uses the transition.
            unitSelectView.gameObject.SetActive(false);
            transition.gameObject.SetActive(false);
            deleteView.gameObject.SetActive(false);

            // Input stays None through loading and the battle intro. ProcGameMain or the tutorial
            // enables it later.
            input.ChangeState(BattleInputController.State.None);
        }

        /// <summary>
        /// 事前ロード通知
        /// </summary>
        public override IEnumerator OnPreLoad()
        {
            // Reads the player character and the battle from the cache, lots the bonus cards,
            // loads the stage scene additively and waits until its BattleField can be found.
            CacheData cache = DataManager.I.Cache;

            playerCharacterId = cache.Game.CharacterID;

            // The OnSetup state handler has no Ready case, so this change starts no coroutine.
            StateManager.ChangeState(State.Ready);

            // バトル情報
            print("バトルID : " + cache.Local.BattleID);
            // This master row supplies the stage, the enemy character, the base positions, the
            // enemy base life, the base level and the turn scripts used during the rest of
            // loading.
            masterBattle = DataManager.I.MasterBattleTable.Get(cache.Local.BattleID);
            var stageData = DataManager.I.MasterBattleStage.Get(masterBattle.BattleStageID);

            // A value of 0 or less means the battle has no enemy character. ExistsEnemyCharacter
            // and the boss branches in the loaders test 0 < enemyCharacterId.
            enemyCharacterId = masterBattle.CharacterID;

            // ボーナスカード抽選
            LotBonusCard();

            // Adds the stage level named in the stage master. The loop below does not assume its
            // objects exist as soon as this coroutine returns.
            yield return StartCoroutine(SceneManager.I.AddSceneAsync(stageData.LevelName));

            // Polls once per frame until a BattleField object exists. If the stage never provides
            // one, the loop never ends and loading stalls here.
            while (true)
            {
                BattleField = FindObjectOfType<BattleField>();
                if (BattleField != null)
                {
                    break;
                }
                yield return null;
            }

            // The base positions from the battle master reach the field here, before InitCamera in
            // OnLoad reads the bases' transform positions.
            BattleField.SetBasePos(masterBattle.PlayerBasePos, masterBattle.EnemyBasePos);
        }

        /// <summary>
        /// 読み込み通知
        /// </summary>
        public override IEnumerator OnLoad()
        {
            // ロード中ボイスロード
            yield return StartCoroutine(LoadLoadingVoice());

            // ゲーム情報初期化
            InitGame();

            // スキル初期化
            InitSkill();

            // カード初期化
            InitCard();

            // カメラ初期化
            InitCamera();

            // キャラクター
            yield return StartCoroutine(LoadCharacter());

            // エフェクト
            yield return StartCoroutine(LoadEffect());

            // ユニット
            yield return StartCoroutine(LoadUnit());

            // ボイス
            yield return StartCoroutine(LoadVoice());

            // SE
            yield return StartCoroutine(LoadSE());

            // ボイス再生が終わるまで待つ
            while (SoundManager.I.IsPlayingVoice())
            {
                // This last wait keeps loading open until the loading voice finishes.
                // LoadLoadingVoice starts that voice first, so it plays over the whole load.
                yield return null;
            }
        }

        /// <summary>
        /// 適用通知
        /// </summary>
        public override void OnApply()
        {
            CacheData cache = DataManager.I.Cache;

            // Shows the speed that InitGame restored from the system cache.
            speedView.SetBattleSpeed(battleSpeed);

            // Mana and skill gauges are drawn once from the values set in InitGame and InitSkill.
            // Later changes come through the OnChangedChargeValue handlers registered in OnSetup.
            manaView.SetMana(ManaManager.Mana, ManaManager.ChargeRate);
            skillView.ApplyChargeRate(SkillManager.ChargeRate);

            // ボーナスカード
            unitSelectView.ApplyParam((bonusData, cache.System.PlayerRank));
            // The bonus view receives the lotted units and the player rank now, even though only a
            // loss opens it. The footer is set for left/right selection.
            guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectLeftRightAndDecision);

            // The header shows the game cache together with the current character's status.
            gameOverHeaderView.ApplyParam((cache.Game, cache.System.GetCharacterStatusCacheData(cache.Game.CharacterID)));

            // 初期カード選択カーソルのidxを初期化する
            if (!tutorial.IsFinished)
            {
                // While the tutorial is unfinished, the card cursor index is set to -1 instead of
                // the view's default.
                cardView.SetSelectIdx(-1);
            }
        }

        /// <summary>
        /// イベント登録
        /// </summary>
        protected override void OnSetup()
        {
            // The input controller and both reward views are set up before any handler is attached
            // to them below.
            input.Setup();

            unitSelectView.Setup();
            deleteView.Setup();

            // ステート変わった時
            StateManager.OnChangeState(state =>
            {
                // Each listed state starts its phase coroutine: BattleStart starts the intro,
                // Battle the main loop, Finish the result. Any other state starts nothing.
                switch (state)
                {
                    case State.BattleStart:
                        StartCoroutine(ProcBattleStart());
                        break;

                    case State.Battle:
                        StartCoroutine(ProcGameMain());
                        break;

                    case State.Finish:
                        StartCoroutine(ProcGameFinish());
                        break;
                }
            });

            //　スキルゲージ値変更
            SkillManager.OnChangedChargeValue(() =>
            {
                // The gauge view is refreshed on every charge change. The SE and the voice play
                // each time a change leaves the rate at or above 1.0, not only on the first
                // crossing.
                skillView.ApplyChargeRate(SkillManager.ChargeRate);

                if (SkillManager.ChargeRate >= 1.0f)
                {
                    // SE再生
                    var masterSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleSkillGaugeMax);
                    SoundManager.I.PlayOnShotSe(masterSe);

                    // ボイス再生
                    SoundManager.I.PlaySystemVoice(playerCharacterId, VoiceManager.I.GetPlayingCharacterBattleSkillGaugeMaxVoiceRID());
                }
            });

            // マナ値変更
            ManaManager.OnChangedChargeValue(() =>
            {
                // Redraws the mana count and the charge rate on every change.
                manaView.SetMana(ManaManager.Mana, ManaManager.ChargeRate);
            });

            // ブースト発動
            ManaManager.OnActiveBoost(isActive =>
            {
                // Shows or hides the boost effect to match the flag ManaManager reports.
                manaView.SetActiveBoostEffect(isActive);
            });

            // ユニット撃破
            UnitManager.OnKilledEnemyUnit(() =>
            {
                // InitSkill passed a per-kill recovery value to SkillManager.Setup, and this
                // handler triggers that recovery on each enemy kill.
                SkillManager.RecoveryByEnemyUnitKill();
            });

            // 味方中ダメージ
            BattleField.PlayerBase.OnChangedMediumDamageState(() =>
            {
                // After either base takes large damage the battle is decided, so this and the
                // other base damage handlers return early from then on.
                if (isFinishedBattle)
                {
                    return;
                }

                // Input is blocked for the duration of the event and restored to Battle in its
                // callback.
                input.ChangeState(BattleInputController.State.None);
                EventManager.PlayBattleBaseMiddleDamageEvent(TeamType.Player, playerCharacterId, () =>
                {
                    input.ChangeState(BattleInputController.State.Battle);
                    // timeScale is reapplied from battleSpeed so play continues at the chosen
                    // speed once the event ends.
                    Time.timeScale = GetTimeScale(battleSpeed);

                    // 敵ユニットを全員ノックバック
                    if (UnitManager.GetTargetTeamUnitCount(TeamType.Enemy) > 0)
                    {
                        // SE再生
                        var masterSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleAllUnitKnockBack);
                        SoundManager.I.PlayOnShotSe(masterSe);

                        // The SE and the knockback effect at the player base need at least one
                        // enemy unit. The knockback call below runs either way.
                        EffectManager.InstantiateKnockBackffect(BattleField.PlayerBase);
                    }

                    UnitManager.KnockBackToTargetTeamAllUnit(TeamType.Enemy);
                });
            });

            // 味方大ダメージ
            BattleField.PlayerBase.OnChangedLargeDamageState(() =>
            {
                if (isFinishedBattle)
                {
                    return;
                }

                // Player large damage ends the battle. Input stays None, since no callback
                // restores Battle, and only timeScale is reapplied after the event. ProcGameMain
                // then waits for the break and goes to Finish.
                input.ChangeState(BattleInputController.State.None);
                isFinishedBattle = true;

                EventManager.PlayBattleBaseLargeDamageEvent(TeamType.Player, playerCharacterId, () =>
                {
                    Time.timeScale = GetTimeScale(battleSpeed);
                });
            });

            // 敵中ダメージ
            BattleField.EnemyBase.OnChangedMediumDamageState(() =>
            {
                if (isFinishedBattle)
                {
                    return;
                }

                input.ChangeState(BattleInputController.State.None);
                // The enemy side plays the same medium damage event with the enemy character's ID.
                // Unlike the player side, nothing is knocked back.
                EventManager.PlayBattleBaseMiddleDamageEvent(TeamType.Enemy, enemyCharacterId, () =>
                {
                    input.ChangeState(BattleInputController.State.Battle);
                    Time.timeScale = GetTimeScale(battleSpeed);
                });
            });

            // 敵大ダメージ
            BattleField.EnemyBase.OnChangedLargeDamageState(() =>
            {
                if (isFinishedBattle)
                {
                    return;
                }

                // The flag is set before the event starts, so any base damage callback raised
                // during the event returns early.
                isFinishedBattle = true;

                input.ChangeState(BattleInputController.State.None);
                EventManager.PlayBattleBaseLargeDamageEvent(TeamType.Enemy, enemyCharacterId, () =>
                {
                    Time.timeScale = GetTimeScale(battleSpeed);
                });
            });

            // 敵出現
            CombatManager.OnSpawnEnemy(unit =>
            {
                // CombatManager raises spawns from the turn scripts loaded in InitGame. Each new
                // enemy unit is built with the scene's UIManager.
                UnitManager.InstantiateEnemyUnit(unit, UIManager);
            });

            // ターン切り替わり
            CombatManager.OnActivateKnockback(() =>
            {
                // 味方ユニットを全員ノックバック
                if (UnitManager.GetTargetTeamUnitCount(TeamType.Player) > 0)
                {
                    // SE再生
                    var masterSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleAllUnitKnockBack);
                    SoundManager.I.PlayOnShotSe(masterSe);

                    // Mirrors the player medium damage knockback: the player's units are pushed
                    // back, and the SE and effect appear at the enemy base only when player units
                    // exist.
                    EffectManager.InstantiateKnockBackffect(BattleField.EnemyBase);
                }

                UnitManager.KnockBackToTargetTeamAllUnit(TeamType.Player);
            });

            // スキル
            CombatManager.OnActivateSkill(skill =>
            {
                // Enemy skill requests are ignored when the battle has no enemy character.
                if (!ExistsEnemyCharacter())
                {
                    return;
                }

                input.ChangeState(BattleInputController.State.None);

                // Records that an enemy skill has fired. The next player skill passes this to its
                // cut-in event and then clears it.
                isActivetedEnemySkill = true;
                EventManager.PlayCharacterSkillEvent(TeamType.Enemy, false, () =>
                {
                    // The skill takes effect only when its event completes. Input and speed are
                    // restored after that.
                    skill.Activate(TeamType.Enemy, this);
                    input.ChangeState(BattleInputController.State.Battle);
                    Time.timeScale = GetTimeScale(battleSpeed);
                });
            });

            // BGM変更
            CombatManager.OnChangeBGM(delay =>
            {
                // isChangedBGM is set at the start of PlayBossHeatUpBgm, so every later request,
                // even one during its delay, is ignored.
                if (isChangedBGM)
                {
                    return;
                }

                StartCoroutine(PlayBossHeatUpBgm(delay));
            });

            // バトルスピード切り替え
            input.OnChangeBattleSpeed(isSpeedUp =>
            {
                // The direction flag from input goes to ChangeBattleSpeed, which cycles the speed
                // and saves it.
                ChangeBattleSpeed(isSpeedUp);
            });

            // スキル
            input.OnActivateSkill(() =>
            {
                // ゲージが溜まっていない時は使用不可
                if (!SkillManager.IsSkillGaugeMax)
                {
                    // Pressing skill while the gauge is not full only shakes the button. Nothing
                    // is consumed and input is not changed.
                    skillView.QuakeButton();
                    return;
                }

                input.ChangeState(BattleInputController.State.None);

                // SE再生
                var masterSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleUseSkill);
                SoundManager.I.PlayOnShotSe(masterSe);

                // The whole gauge is spent before the cut-in event starts.
                SkillManager.ConsumeAll();

                // isActivetedEnemySkill is read here as the event starts and cleared right after,
                // so it covers only enemy skills since the previous player skill.
                EventManager.PlayCharacterSkillEvent(TeamType.Player, isActivetedEnemySkill, () =>
                {
                    SkillManager.ActivateSkill(this);

                    // At the skill tutorial step the tutorial advances and input and timeScale are
                    // left to it. Otherwise normal battle input and speed return.
                    if (tutorial.IsActivateSkillTutorial)
                    {
                        tutorial.NextStep();
                    }
                    else
                    {
                        input.ChangeState(BattleInputController.State.Battle);
                        Time.timeScale = GetTimeScale(battleSpeed);
                    }
                });

                isActivetedEnemySkill = false;
            });

            // カード使用(召喚リスト)
            input.OnUseCard(unit =>
            {
                // A card costing more than the current mana is rejected without feedback. For
                // example, with 2 mana a 3-cost card does nothing, and with 3 mana it is used.
                if (ManaManager.Mana < unit.Cost)
                {
                    return;
                }

                // チュートリアル召喚中に違うユニットを召喚
                if (tutorial.IsPlayingTutorial && !tutorial.CheckSummonUnit(unit.ID))
                {
                    // During the tutorial only the unit the tutorial expects may be summoned.
                    return;
                }

                // ユニットを召喚
                UseHandCard(unit);
                // The tutorial advances after any accepted summon attempt at the summon step,
                // including one where UseHandCard returned because the card was not in the hand.
                if (tutorial.IsSummonUnitTutorial)
                {
                    tutorial.NextStep();
                }
            });

            // カード使用(オートオーバーライド)
            input.OnActivateAutoOverride(unit =>
            {
                // During the tutorial an auto override goes ahead only if the tutorial accepts the
                // unit.
                if (tutorial.IsPlayingTutorial && !tutorial.CheckOverrideUnit(unit.ID, unit.ID))
                {
                    return;
                }

                CardManager.AutoOverride(unit);
                if (tutorial.IsActivateOverride)
                {
                    tutorial.NextStep();
                }
            });

            // カード使用(オーバーライド)
            input.OnActivateManualOverride((unitA, unitB) =>
            {
                if (tutorial.IsPlayingTutorial && !tutorial.CheckOverrideUnit(unitA.ID, unitB.ID))
                {
                    return;
                }
                // Both chosen units go to CardManager once the tutorial check passes. At the
                // override step the tutorial then advances.
                CardManager.ManualOverride(unitA, unitB);
                if (tutorial.IsActivateOverride)
                {
                    tutorial.NextStep();
                }
            });

            // カメラ(全画面)
            input.OnFullScreen(() =>
            {
                // Camera handlers forward the input directly, with zoom and move passing the delta
                // the input reports.
                cameraController.FullScreen();
            });

            // カード詳細
            input.OnSwitchUnitDetail(() =>
            {
                // Toggles the unit description panel.
                descriptView.SwitchVisible();
            });

            // メニュー
            input.OnPause(() =>
            {
                // Opens the game menu dialog and freezes time through Pause.
                Pause();
            });

            // カメラ(ズーム)
            input.OnZoomCamera(delta =>
            {
                cameraController.Zoom(delta);
            });

            // カメラ(移動)
            input.OnMoveCamera(delta =>
            {
                cameraController.Move(delta);
            });

            // ボーナスカード
            input.OnDiscardBonus(() =>
            {
                // Skipping the bonus asks for confirmation. Cancelling returns to bonus selection,
                // and confirming advances the game flow without adding a unit.
                input.ChangeState(BattleInputController.State.None);

                // SE再生
                var masterSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
                SoundManager.I.PlayOnShotSe(masterSe);

                var dialog = DialogManager.I.InstantiateBattleBonusCardSkipConfimDialog();
                dialog.OnNegative(() =>
                {
                    dialog.Close();

                    // SE再生
                    var cancelSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel);
                    SoundManager.I.PlayOnShotSe(cancelSe);

                    input.ChangeState(BattleInputController.State.BonusCardSelect);
                });
                dialog.OnPositive(() =>
                {
                    dialog.Close();

                    // SE再生
                    var decideSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
                    SoundManager.I.PlayOnShotSe(decideSe);

                    GameFlowManager.I.Exec();
                });
            });

            // ボーナスカード
            input.OnObtainBonus(idx =>
            {
                // Input is blocked and the guide is hidden while the confirm dialog is open.
                // Cancelling reopens the guide and returns to bonus selection.
                input.ChangeState(BattleInputController.State.None);

                // SE再生
                var masterSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
                SoundManager.I.PlayOnShotSe(masterSe);

                guideView.Close();

                var dialog = DialogManager.I.InstantiateBattleBonusCardConfimDialog();
                dialog.OnNegative(() =>
                {
                    dialog.Close();

                    // SE再生
                    var cancelSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel);
                    SoundManager.I.PlayOnShotSe(cancelSe);

                    guideView.Open();
                    input.ChangeState(BattleInputController.State.BonusCardSelect);
                });
                dialog.OnPositive(() =>
                {
                    dialog.Close();
                    guideView.Close();

                    // SE再生
                    var decideSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
                    SoundManager.I.PlayOnShotSe(decideSe);

                    var cache = DataManager.I.Cache;
                    // idx indexes the lotted unit list shown in the select view. The unit is added
                    // to the deck at the player's rank.
                    cache.Game.AddUnit(bonusData.UnitList[idx], cache.System.PlayerRank);

                    // ユニット獲得演出
                    EventManager.PlayUnitObtainEvent(unitSelectView.SelectCardTransform.position, cache.Game.BattleDeck.UnitList.Count, () =>
                    {
                        // オーバー状態でない? 即終了
                        if (!DataManager.I.Cache.Game.BattleDeck.IsOver)
                        {
                            // If the new unit keeps the deck within its limit, the flow advances
                            // at once.
                            GameFlowManager.I.Exec();
                            return;
                        }

                        unitSelectView.Close(() =>
                        {
                            // カード削除フェイズへ
                            var deleteNum = DataManager.I.Cache.Game.BattleDeck.UnitList.Count - GameConfig.DeckNumMax;
                            // deleteNum is how many units exceed the limit. For example, a deck of
                            // 11 with a maximum of 10 gives 1. It goes to the delete view with the
                            // game cache.
                            deleteView.ApplyParam((DataManager.I.Cache.Game, deleteNum));
                            guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectAndDecision);
                            guideView.Open();
                            deleteView.Open(() =>
                            {
                                // Delete input starts only after the delete view reports that it
                                // has opened.
                                input.ChangeState(BattleInputController.State.Delete);
                            });
                        });
                    });
                });
            });

            // ユニット削除
            input.OnDeleteCard(unit =>
            {
                // Deleting a card asks for confirmation. Cancelling reopens the guide and returns
                // to the Delete state.
                input.ChangeState(BattleInputController.State.None);

                // SE再生
                var masterSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
                SoundManager.I.PlayOnShotSe(masterSe);

                var dialog = DialogManager.I.InstantiateDeckOverDeleteConfirmDialog();
                guideView.Close();
                dialog.OnNegative(() =>
                {
                    dialog.Close();

                    // SE再生
                    var cancelSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel);
                    SoundManager.I.PlayOnShotSe(cancelSe);

                    guideView.Open();
                    input.ChangeState(BattleInputController.State.Delete);
                });
                dialog.OnPositive(() =>
                {
                    // SE再生
                    var decideSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
                    SoundManager.I.PlayOnShotSe(decideSe);

                    // The deck changes only after the dialog has closed and the delete effect has
                    // played. The view's list is then refreshed and the flow advances.
                    dialog.Close(() =>
                    {
                        deleteView.PlayDeleteEffect(unit, () =>
                        {
                            DataManager.I.Cache.Game.BattleDeck.DeleteUnit(unit);
                            deleteView.ApplyUnitList(DataManager.I.Cache.Game);

                            GameFlowManager.I.Exec();
                        });
                    });
                });
            });

            // ゲームメニュー開く
            input.OnOpenGameMenu(() =>
            {
                // The current input state is saved, so closing the menu restores it exactly, for
                // example BonusCardSelect or Delete.
                var lastState = input.InputState;
                input.ChangeState(BattleInputController.State.None);

                guideView.Close();

                // SE再生
                var masterSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
                SoundManager.I.PlayOnShotSe(masterSe);

                gameOverHeaderView.OpenGameMenuDialog(() =>
                {
                    guideView.Open();
                    input.ChangeState(lastState);
                });
            });

            // プロフィール開く
            input.OnOpenProfile(() =>
            {
                var lastState = input.InputState;
                input.ChangeState(BattleInputController.State.None);
                // The restore step is stored on onResumeFromHeader instead of being passed to the
                // header. It puts input back to the state saved here.
                onResumeFromHeader = () =>
                {
                    input.ChangeState(lastState);
                };

                // SE再生
                var masterSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
                SoundManager.I.PlayOnShotSe(masterSe);

                gameOverHeaderView.OpenProfile(true);
            });

            // バトルデッキ
            input.OnOpenBattleDeck(() =>
            {
                var lastState = input.InputState;
                input.ChangeState(BattleInputController.State.None);
                // Same pattern as the profile handler: the saved state is restored through
                // onResumeFromHeader.
                onResumeFromHeader = () =>
                {
                    input.ChangeState(lastState);
                };

                // SE再生
                var masterSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
                SoundManager.I.PlayOnShotSe(masterSe);

                gameOverHeaderView.OpenDeck(true);
            });
        }

        /// <summary>
        /// 開始通知
        /// </summary>
        public override void OnStart()
        {
            // Entering BattleStart runs ProcBattleStart through the state handler registered in
            // OnSetup.
            StateManager.ChangeState(State.BattleStart);
        }

        /// <summary>
        /// 終了通知
        /// </summary>
        public override void OnFinish()
        {
            // Teardown hides both bases, selects the single-colour transition, stops the BGM and
            // all voices, and unloads the asset bundles.
            BattleField.EnemyBase.gameObject.SetActive(false);
            BattleField.PlayerBase.gameObject.SetActive(false);
            SceneManager.I.Get<TransitionScene>().ChangeTransition(TransitionScene.TransitionType.SingleColor);

            SoundManager.I.StopBgm();
            SoundManager.I.StopAllVoice();
            AssetLoader.I.UnloadAssetBundle();

            // timeScale is global, and the battle may end paused or at double speed, so it is
            // reset to 1 for whatever runs next.
            Time.timeScale = 1;
        }

        /// <summary>
        /// 入力インターフェース変更通知
        /// </summary>
        public override void OnChangeInputInterface()
        {
            // Forwards the input-interface change to each view that shows input guides.
            guideView.OnChangeInputInterface();
            unitSelectView.OnChangeInputInterface();
            deleteView.OnChangeInputInterface();

            battleView.OnChangeInputInterface();
            battleGuideView.OnChangeInputInterface();
        }

        /// <summary>
        /// キャラクターロード
        /// </summary>
        private IEnumerator LoadCharacter()
        {
            print("--- キャラクターロード開始 ---");

            int playerCastleRid = 0;
            int enemyCastleRid = 0;

            // プレイヤー
            var playerCharaMaster = DataManager.I.MasterCharacterResource.Get(playerCharacterId);
            playerCastleRid = playerCharaMaster.BattleCastleRID;
            // All loads are requested first and then awaited together by the IsLoading loop below.
            AssetLoader.I.LoadAsset(playerCharaMaster.BattleFaceUpImageNormalRID);
            AssetLoader.I.LoadAsset(playerCharaMaster.BattleFaceUpImageSkillMaxRID);
            AssetLoader.I.LoadAsset(playerCharaMaster.BattleSkillCutinImageRID);
            AssetLoader.I.LoadAsset(playerCharaMaster.BattleMiddleDamageLeftImageRID);
            AssetLoader.I.LoadAsset(playerCharaMaster.BattleDamageMonoLeftImageRID);
            AssetLoader.I.LoadAsset(playerCharaMaster.BattlePlayerLargeDamageLeftCutinImageRID);
            AssetLoader.I.LoadAsset(playerCharaMaster.BattlePlayerLargeDamageRightCutinImageRID);
            AssetLoader.I.LoadAsset(playerCharaMaster.BattleLargeDamageMonoImageRID);
            AssetLoader.I.LoadAsset(playerCharaMaster.BattleLargeDamageImageRID);

            // 敵
            if (0 < enemyCharacterId)
            {
                // ボス
                var enemyCharaMaster = DataManager.I.MasterCharacterResource.Get(enemyCharacterId);
                // A positive enemy ID gives the enemy its own castle, cut-ins and BGM. The enemy
                // takes the right-side damage images where the player takes the left-side ones.
                enemyCastleRid = enemyCharaMaster.BattleCastleRID;
                AssetLoader.I.LoadAsset(enemyCharaMaster.BattleSkillCutinImageRID);
                AssetLoader.I.LoadAsset(enemyCharaMaster.BattleMiddleDamageRightImageRID);
                AssetLoader.I.LoadAsset(enemyCharaMaster.BattleDamageMonoRightImageRID);
                AssetLoader.I.LoadAsset(enemyCharaMaster.BattlePlayerLargeDamageLeftCutinImageRID);
                AssetLoader.I.LoadAsset(enemyCharaMaster.BattlePlayerLargeDamageRightCutinImageRID);
                AssetLoader.I.LoadAsset(enemyCharaMaster.BattleLargeDamageMonoImageRID);
                AssetLoader.I.LoadAsset(enemyCharaMaster.BattleLargeDamageImageRID);

                // ボスBGM
                bgmRid = enemyCharaMaster.BattleBossBgmRID;
            }
            else
            {
                // 通常兵
                enemyCastleRid = masterBattle.BattleType == MasterBattleTable.BattleType.Elite ?
                    DataManager.I.MasterBattleResource.BattleEliteEnemyCastleRID :
                    DataManager.I.MasterBattleResource.BattleNormalEnemyCastleRID;

                // Without an enemy character, the castle depends on whether the battle type is
                // Elite, and the normal battle BGM is used.
                bgmRid = DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.NormalBattleBgmRID);
            }

            AssetLoader.I.LoadAsset(playerCastleRid);
            AssetLoader.I.LoadAsset(enemyCastleRid);
            // bgmRid is loaded here and played in ProcGameMain. The heat-up BGM requested next is
            // loaded for every battle, because CombatManager may ask PlayBossHeatUpBgm for it in
            // any battle.
            AssetLoader.I.LoadAsset(bgmRid);

            // ボスBGM
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.BossBattleHeatUpBgmRID));

            while (AssetLoader.I.IsLoading)
            {
                yield return null;
            }

            // Attachment waits for loading to finish so that GetAsset can return the loaded castle
            // objects.
            UIManager.AttachResource(playerCharaMaster);
            BattleField.PlayerBase.AttachCastle(AssetLoader.I.GetAsset<GameObject>(playerCastleRid));
            BattleField.EnemyBase.AttachCastle(AssetLoader.I.GetAsset<GameObject>(enemyCastleRid));

            // EventManager gets both character IDs and both bases here, before ProcBattleStart
            // plays the first event.
            EventManager.Setup(playerCharacterId, enemyCharacterId, BattleField.PlayerBase, BattleField.EnemyBase);

            print("--- キャラクターロード終了 ---");
        }

        /// <summary>
        /// エフェクトロード
        /// </summary>
        private IEnumerator LoadEffect()
        {
            print("--- エフェクトロード開始 ---");
            // Base hit, explosion, aura and knockback effects shared by every battle.
            AssetLoader.I.LoadAsset(DataManager.I.MasterBattleResource.BattleBaseHitEffectRID);
            AssetLoader.I.LoadAsset(DataManager.I.MasterBattleResource.BattleBaseExplosionEffectRID);
            AssetLoader.I.LoadAsset(DataManager.I.MasterBattleResource.BattleAuraEffectRID);
            AssetLoader.I.LoadAsset(DataManager.I.MasterBattleResource.BattleKnockBackEffectRID);

            // 攻撃タイプ
            foreach (var master in DataManager.I.MasterUnitType.GetAll())
            {
                // Summon, hit and death effects are loaded for every unit type in the master, not
                // only the types present in this battle.
                AssetLoader.I.LoadAsset(master.SummonEffectRID);
                AssetLoader.I.LoadAsset(master.HitEffectRID);
                AssetLoader.I.LoadAsset(master.DeathEffectRID);
            }

            // プレイヤー
            var playerMaster = DataManager.I.MasterCharacter.Get(playerCharacterId);
            // The player's skill effects and sounds come from the skill row of the player's
            // character.
            var playerSkill = DataManager.I.MasterSkill.Get(playerMaster.SkillID);
            AssetLoader.I.LoadAsset(playerSkill.Effect1RID);
            AssetLoader.I.LoadAsset(playerSkill.Effect2RID);
            AssetLoader.I.LoadAsset(playerSkill.Se1RID);
            AssetLoader.I.LoadAsset(playerSkill.Se2RID);

            // ボス
            if (0 < enemyCharacterId)
            {
                // Enemy skill assets are needed only when an enemy character exists, since
                // OnActivateSkill ignores requests otherwise.
                var enemyMaster = DataManager.I.MasterCharacter.Get(enemyCharacterId);
                var enemySkill = DataManager.I.MasterSkill.Get(enemyMaster.SkillID);
                AssetLoader.I.LoadAsset(enemySkill.Effect1RID);
                AssetLoader.I.LoadAsset(enemySkill.Effect2RID);
                AssetLoader.I.LoadAsset(enemySkill.Se1RID);
                AssetLoader.I.LoadAsset(enemySkill.Se2RID);
            }

            while (AssetLoader.I.IsLoading)
            {
                yield return null;
            }

            print("--- エフェクトロード終了 ---");
        }

        /// <summary>
        /// ユニットロード
        /// </summary>
        private IEnumerator LoadUnit()
        {
            print("--- ユニットロード開始 ---");

            // デッキに入っているユニットをロード
            foreach (var data in CardManager.DeckData.UnitList)
            {
                // Deck units need their card image for the hand as well as their battle assets.
                // InitCard must have set up CardManager before this runs.
                AssetLoader.I.LoadAsset(data.UnitTextureRID);
                AssetLoader.I.LoadAsset(data.CardImageRID);
                AssetLoader.I.LoadAsset(data.BulletPrefabRID);
                AssetLoader.I.LoadAsset(data.AttackEffectRID);
                AssetLoader.I.LoadAsset(data.BulletEffectRID);
                AssetLoader.I.LoadAsset(data.LandingEffectRID);
                // Each ability loader skips an ID of 0 or less, so a unit without an ability of
                // some kind loads nothing for it.
                LoadSummonAbilityAssets(data.SummonAbilityID);
                LoadMoveAbilityAssets(data.MoveAbilityID);
                LoadAttackAbilityAssets(data.AttackAbilityID);
                LoadDefenseAbilityAssets(data.DefenseAbilityID);
                LoadDisappearAbilityAssets(data.DisappearAbilityID);
                LoadOtherAbilityAssets(data.OtherAbilityID);
                LoadSoundUnitSeAssets(data.ID);
            }

            // 敵ユニットをロード
            foreach (var id in CombatManager.GetEntryUnitIDList())
            {
                // Enemy entry units come from the turn scripts loaded in InitGame. They load
                // battle assets but no card image and no other-ability assets.
                MasterUnitAbility.Data abilityMaster = DataManager.I.MasterUnitAbility.Get(id);
                MasterUnitResource.Data resourceMaster = DataManager.I.MasterUnitResource.Get(id);
                AssetLoader.I.LoadAsset(resourceMaster.UnitTextureRID);
                AssetLoader.I.LoadAsset(resourceMaster.BulletPrefabRID);
                AssetLoader.I.LoadAsset(resourceMaster.AttackEffectRID);
                AssetLoader.I.LoadAsset(resourceMaster.BulletEffectRID);
                AssetLoader.I.LoadAsset(resourceMaster.LandingEffectRID);
                LoadSummonAbilityAssets(abilityMaster.SummonAbilityID);
                LoadMoveAbilityAssets(abilityMaster.MoveAbilityID);
                LoadAttackAbilityAssets(abilityMaster.AttackAbilityID);
                LoadDefenseAbilityAssets(abilityMaster.DefenseAbilityID);
                LoadDisappearAbilityAssets(abilityMaster.DisappearAbilityID);
                LoadSoundUnitSeAssets(id);
            }

            // ボーナスカードをロード
            if (bonusData != null)
            {
                // bonusData is null when LotBonusCard found no phase row, and then no bonus images
                // load. Bonus units load only card images here.
                foreach (var id in bonusData.UnitList)
                {
                    MasterUnitResource.Data resourceMaster = DataManager.I.MasterUnitResource.Get(id);
                    AssetLoader.I.LoadAsset(resourceMaster.CardImageRID);
                }
            }

            while (AssetLoader.I.IsLoading)
            {
                yield return null;
            }

            // ロードしたユニットをプレハブに書き戻し
            foreach (var data in CardManager.DeckData.UnitList)
            {
                // First instances are built one at a time, after all assets are loaded, so
                // InstantiateFirstUnit can use them.
                yield return StartCoroutine(UnitManager.InstantiateFirstUnit(data.ID));
            }

            // ロードした敵ユニットをプレハブに書き戻し
            foreach (var id in CombatManager.GetEntryUnitIDList())
            {
                // Enemy entry units get their first instances the same way.
                yield return StartCoroutine(UnitManager.InstantiateFirstUnit(id));
            }

            print("--- ユニットロード終了 ---");
        }

        /// <summary>
        /// ロード中ボイスロード
        /// </summary>
        private IEnumerator LoadLoadingVoice()
        {
            print("--- ロード中ボイス、ロード開始 ---");

            // プレイヤー
            int[] loadingVoice = new int[]
            {
                VoiceManager.I.GetCharacterLoadingVoiceRID(playerCharacterId),
                VoiceManager.I.GetCharacterLongLoadingVoiceRID(playerCharacterId),
            };
            // Both the normal and the long loading voice are loaded so that either can be chosen.
            foreach (int rid in loadingVoice)
            {
                AssetLoader.I.LoadAsset(rid);
            }

            while (AssetLoader.I.IsLoading)
            {
                yield return null;
            }

            // One more frame passes before the voice starts. Random.Range with int bounds excludes
            // the upper bound, so with two entries it picks index 0 or 1.
            yield return null;

            // くじ引きで再生するボイスを決める
            SoundManager.I.PlaySystemVoice(playerCharacterId, loadingVoice[UnityEngine.Random.Range(0, loadingVoice.Length)]);
        }

        /// <summary>
        /// ボイスロード
        /// </summary>
        private IEnumerator LoadVoice()
        {
            print("--- ボイスロード開始 ---");

            // プレイヤー
            AssetLoader.I.LoadAsset(VoiceManager.I.GetPlayingCharacterQuitVoiceRID());
            // Player voices take the arguments as (speaker, opponent). The enemy block below swaps
            // them.
            AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterDuelVoiceRID(playerCharacterId));
            AssetLoader.I.LoadAsset(VoiceManager.I.GetPlayingCharacterBattleSkillGaugeMaxVoiceRID());
            AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterBattleUseSkillVoiceRID(playerCharacterId, enemyCharacterId));
            AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterBattleMiddleDamageVoiceRID(playerCharacterId, enemyCharacterId));
            AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterBattleLargeDamage1VoiceRID(playerCharacterId, enemyCharacterId));
            AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterBattleLargeDamage2VoiceRID(playerCharacterId, enemyCharacterId));
            AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterBattleLargeDamage3VoiceRID(playerCharacterId, enemyCharacterId));
            AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterBattleLoseVoiceRID(playerCharacterId, enemyCharacterId));
            AssetLoader.I.LoadAsset(VoiceManager.I.GetPlayingCharacterBattleWinVoiceRID(enemyCharacterId));
            AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterTurnVoiceRID(playerCharacterId));

            // ボスキャラ
            if (ExistsEnemyCharacter())
            {
                // Enemy voices load only when an enemy character exists. No lose or win voice is
                // requested for the enemy.
                AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterDuelVoiceRID(enemyCharacterId));
                AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterBattleUseSkillVoiceRID(enemyCharacterId, playerCharacterId));
                AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterBattleMiddleDamageVoiceRID(enemyCharacterId, playerCharacterId));
                AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterBattleLargeDamage1VoiceRID(enemyCharacterId, playerCharacterId));
                AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterBattleLargeDamage2VoiceRID(enemyCharacterId, playerCharacterId));
                AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterBattleLargeDamage3VoiceRID(enemyCharacterId, playerCharacterId));
                AssetLoader.I.LoadAsset(VoiceManager.I.GetCharacterTurnVoiceRID(enemyCharacterId));
            }

            while (AssetLoader.I.IsLoading)
            {
                yield return null;
            }

            print("--- ボイスロード終了 ---");
        }

        /// <summary>
        /// SEロード
        /// </summary>
        private IEnumerator LoadSE()
        {
            print("--- SEロード開始 ---");
            // One-shot SEs are loaded before play. Handlers in OnSetup and ProcGameFinish fetch
            // several of these rows and play them.
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CardDraw));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.GetCard));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleStart));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleWinJingle));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleLose));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleAddMana));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleSkillGaugeMax));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleUseSkill));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleSkillCutIn));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleOverrideStart));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleOverrideCombine));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleOverrideAfter));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleMiddleBreak));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleLargeCutIn));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleLargeBreak));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleAllUnitKnockBack));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleGeneralBuff));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleGeneralDeBuff));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleGeneralRecovery));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleHitMagic));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleBaseExplosion));

            while (AssetLoader.I.IsLoading)
            {
                yield return null;
            }

            print("--- SEロード終了 ---");
        }

        /// <summary>
        /// ゲーム情報初期化
        /// </summary>
        private void InitGame()
        {
            // Runs after OnPreLoad has found BattleField, and before the asset loads that depend
            // on the managers set up here.
            var cache = DataManager.I.Cache;

            // Tutorial battles start with the tutorial's initial mana instead of the battle
            // config's. The charge duration is the same either way.
            ManaManager.Setup(
                DataManager.I.MasterBattleConfig.ManaChargeDuration,
                tutorial.IsFinished ? DataManager.I.MasterBattleConfig.InitMana : DataManager.I.MasterTutorial.InitMana);

            // The base level goes to CombatManager first, then the turn scripts, whose entry unit
            // list LoadUnit reads later.
            CombatManager.Setup(BattleField, masterBattle.BaseLevel);

            // Each base gets its own status view from UIManager. Enemy base life comes directly
            // from the battle master.
            BattleField.EnemyBase.Setup(
                masterBattle.EnemyBaseLife,
                EffectManager,
                UIManager.InstantiateBaseStatusView()
            );

            // ターンスクリプト
            CombatManager.LoadScriptData(masterBattle.NormalRoutineScriptRID, masterBattle.LoopRoutineScriptRID);

            var statusCacheData = cache.System.GetCharacterStatusCacheData(cache.Game.CharacterID);
            // Player base life is looked up from the character and the character's saved level.
            int basePlayerLife = DataManager.I.MasterCharacterBaseLife.GetLife(cache.Game.CharacterID, statusCacheData.Level);
            BattleField.PlayerBase.Setup(
                basePlayerLife,
                EffectManager,
                UIManager.InstantiateBaseStatusView()
            );

            // manaView is set up after ManaManager.Setup so it reads the initial mana.
            manaView.Setup(ManaManager.Mana);
            UnitManager.Setup(this);

            // The saved flag only chooses between DoubleSpeed and NormalSpeed, so a battle never
            // starts paused.
            battleSpeed = cache.System.IsSpeedUpBattle ? BattleSpeed.DoubleSpeed : BattleSpeed.NormalSpeed;
        }

        /// <summary>
        /// スキル初期化
        /// </summary>
        private void InitSkill()
        {
            var cache = DataManager.I.Cache;
            CharacterStatusCacheData status = cache.System.GetCharacterStatusCacheData(cache.Game.CharacterID);
            MasterCharacter.Data master = DataManager.I.MasterCharacter.Get(cache.Game.CharacterID);
            // The gauge's start value, its maximum and the three recovery amounts come from the
            // character master. The level comes from the saved status.
            SkillManager.Setup(
                master.SkillID,
                status.Level,
                master.BattleInitSkillGauge,
                master.SkillGaugeMax,
                master.SkillRecoveryValueTimeElapsed,
                master.SkillRecoveryValueUseUnitCard,
                master.SkillRecoveryValueEnemyUnitKill
            );
        }

        /// <summary>
        /// カード初期化
        /// </summary>
        private void InitCard()
        {
            // Tutorial battles use the tutorial hand. Otherwise the saved battle deck is used, and
            // LoadUnit later reads it through DeckData.
            if (!tutorial.IsFinished)
            {
                CardManager.SetupTutorial();
            }
            else
            {
                CardManager.Setup(DataManager.I.Cache.Game.BattleDeck);
            }
        }

        /// <summary>
        /// カメラ初期化
        /// </summary>
        private void InitCamera()
        {
            // The camera receives both base positions, which were applied from the battle master
            // in OnPreLoad.
            cameraController.Setup(BattleField.PlayerBase.transform.position, BattleField.EnemyBase.transform.position);
        }

        /// <summary>
        /// バトル開始の準備
        /// </summary>
        private IEnumerator ProcBattleStart()
        {
            // 敵プレイヤーをスポーン
            BattleField.EnemyBase.Enter();
            BattleField.PlayerBase.Enter();

            // A one-second wait after both bases start entering, before the battle view opens.
            yield return new WaitForSeconds(1f);

            // 召喚ボタンを表示、持ちカードを付けるための前の遅延
            battleView.Open();

            // The camera intro and then the start event each run to completion before the Battle
            // state starts ProcGameMain.
            EventManager.PlayBattleStartCameraEvent();
            while (EventManager.IsPlaying)
            {
                yield return null;
            }

            EventManager.PlayBattleStartEvent();
            while (EventManager.IsPlaying)
            {
                yield return null;
            }

            StateManager.ChangeState(State.Battle);
        }

        /// <summary>
        /// ゲーム中
        /// </summary>
        private IEnumerator ProcGameMain()
        {
            // バトル開始時は入力操作不可
            if (!tutorial.IsFinished)
            {
                // While the tutorial is unfinished, input is not enabled here and is left to the
                // tutorial.
                tutorial.StartTutorial();
            }
            else
            {
                input.ChangeState(BattleInputController.State.Battle);
            }
            // The card manager resumes and the battle BGM from LoadCharacter starts before the
            // first update.
            CardManager.Resume();

            SoundManager.I.PlayBgm(bgmRid, false, true);

            Time.timeScale = GetTimeScale(battleSpeed);
            // While the tutorial reports that it is playing, only the bases and units update.
            // Mana, the skill gauge, the turn timer and the result check wait.
            while (tutorial.IsPlayingTutorial)
            {
                BattleField.PlayerBase.UpdateBase();
                BattleField.EnemyBase.UpdateBase();
                UnitManager.UpdateUnit();

                yield return null;
            }

            while (true)
            {
                // One update per frame, in a fixed order: mana, skill recovery over time, turn
                // timer, both bases, units, then the result check that ends the loop.
                ManaManager.UpdateMana();
                SkillManager.RecoveryByTimeElapsed();
                CombatManager.UpdateTime();
                BattleField.PlayerBase.UpdateBase();
                BattleField.EnemyBase.UpdateBase();
                UnitManager.UpdateUnit();
                if (ResultManager.CheckResult(this))
                {
                    break;
                }
                yield return null;
            }

            // どちらかの拠点が壊れるまで待つ
            while (true)
            {
                // A result can be decided before a base finishes breaking, so this waits until
                // either base reports IsBreaked.
                if (BattleField.PlayerBase.IsBreaked ||
                    BattleField.EnemyBase.IsBreaked)
                {
                    break;
                }
                yield return null;
            }

            // アニメーションが終わるまで待つ
            while (EventManager.IsPlaying)
            {
                // Break events already playing finish before Finish is entered.
                yield return null;
            }

            StateManager.ChangeState(State.Finish);
        }

        /// <summary>
        /// ゲーム終了
        /// </summary>
        private IEnumerator ProcGameFinish()
        {
            // The BGM stops first so the result sounds play alone.
            SoundManager.I.StopBgm();

            switch (ResultManager.Result)
            {
                case BattleResultType.Win:
                    // ボスでない場合は勝利ボイスを再生
                    if (!ExistsEnemyCharacter())
                    {
                        // A win plays the win event only when the battle has no enemy character.
                        // Against an enemy character nothing is played here.
                        EventManager.PlayBattleWinEvent();
                    }
                    break;

                case BattleResultType.Lose:
                    // A loss plays the lose event, the lose SE and the player's lose voice.
                    EventManager.PlayBattleLoseEvent();

                    // SE再生
                    var masterSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleLose);
                    SoundManager.I.PlayOnShotSe(masterSe);

                    // ボイス再生
                    SoundManager.I.PlaySystemVoice(playerCharacterId, VoiceManager.I.GetCharacterBattleLoseVoiceRID(playerCharacterId, enemyCharacterId));
                    break;
            }

            // SE再生終了まで待つ(ボイス再生終了までまつ)
            while (EventManager.IsPlaying)
            {
                // Waits for the result event. If none was started, this passes at once.
                yield return null;
            }

            switch (ResultManager.Result)
            {
                case BattleResultType.Win:
                    // The win count is recorded only when an AchievementManager instance exists.
                    if (null != AchievementManager.I)
                    {
                        AchievementManager.I.AchieveBattleWinCount();
                    }

                    // 勝利時は直接ゲームフローへ返す
                    GameFlowManager.I.Exec();
                    break;

                case BattleResultType.Lose:
                    // ～◯◯フェイズ◯回戦◯だった　ダイアログ
                    yield return new WaitForSeconds(0.25f);
                    // Short waits bracket a half-second fade before the dialog appears.
                    yield return StartCoroutine(transition.FadeOut(0.5f));
                    yield return new WaitForSeconds(0.25f);

                    // ダイアログ
                    var dialog = DialogManager.I.InstantiateBattleRetryConfirmDialog();
                    dialog.OnPositive(() =>
                    {
                        // The positive choice drops the last entry of the used card ID list. The
                        // list must not be empty, or RemoveAt throws.
                        DataManager.I.Cache.Game.StrategyDeck.UseCardIDList.RemoveAt(DataManager.I.Cache.Game.StrategyDeck.UseCardIDList.Count - 1);

                        // The flow switches to the sub-flow, and the header and the bonus
                        // selection open. BonusCardSelect input starts once the view has opened,
                        // and the discard or obtain handlers then advance the flow.
                        GameFlowManager.I.SwitchSubFlow();

                        // SE再生
                        var masterSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
                        SoundManager.I.PlayOnShotSe(masterSe);

                        gameOverHeaderView.Open();
                        unitSelectView.Open(() =>
                        {
                            guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectLeftRightAndDecision);
                            guideView.Open();
                            input.ChangeState(BattleInputController.State.BonusCardSelect);
                        });

                        dialog.Close();
                    });
                    dialog.OnNegative(() =>
                    {
                        // The negative choice switches to the third flow and runs it at once.
                        GameFlowManager.I.SwitchThirdFlow();
                        GameFlowManager.I.Exec();

                        // SE再生
                        var masterSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
                        SoundManager.I.PlayOnShotSe(masterSe);

                        dialog.Close();
                    });
                    break;
            }
        }

        /// <summary>
        /// ボーナスカード抽選
        /// </summary>
        private void LotBonusCard()
        {
            // 戦闘情報取得
            var cache = DataManager.I.Cache;
            // Bonus cards come from the lot ID of the row for the current character, chapter and
            // phase.
            var phaseData = DataManager.I.MasterChapterPhaseTable.Get(cache.Game.CharacterID, cache.Game.Chapter, cache.Game.Phase);
            if (null == phaseData)
            {
                // Without a phase row, an error is logged and bonusData keeps its previous value,
                // which is null on a fresh scene.
                UnityEngine.Debug.LogError("ボーナスカード抽選で不正");
                return;
            }

            // ユニットのみ抽選。
            var lotData = DataManager.I.MasterRewardUnitLotTable;
            var system = DataManager.I.Cache.System;

            // キャラクターIDに対応したユニットから抽選
            List<int> unitRewardIDList = lotData.GetLottedUnitList(phaseData.BonusCardLotID, BonusCardNum, playerCharacterId, system);
            // BonusCardNum units are drawn for the player character using the system cache, then
            // wrapped as a unit-type reward.
            bonusData = new RewardData(1, MasterRewardCard.EffectType.Unit, unitRewardIDList, "", 0);
        }

        /// <summary>
        /// カードを使用
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="isDrawCard"></param>
        public void UseHandCardNoCost(BattleUnitData unit, bool isDrawCard, BattleCard.UseEffectType effectType)
        {
            // ユニットインスタンスを生成
            UnitManager.InstantiatePlayerUnit(unit, UIManager);

            // SE再生
            var masterSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CardDraw);
            // Unlike UseHandCard, this path checks no hand, spends no mana and gives no gauge
            // recovery. The caller chooses the use effect type.
            SoundManager.I.PlayOnShotSe(masterSe);

            // カード使用
            CardManager.Use(unit, effectType);
        }

        /// <summary>
        /// カードを使用
        /// </summary>
        /// <param name="unit"></param>
        private void UseHandCard(BattleUnitData unit)
        {
            // A card not in the hand is ignored before any mana is spent.
            if (!CardManager.ExistsUnit(unit))
            {
                return;
            }

            // マナ使用
            ManaManager.Consume(unit.Cost);

            // ユニットインスタンスを生成
            UnitManager.InstantiatePlayerUnit(unit, UIManager);

            // SE再生
            var masterSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CardDraw);
            // Order of steps: mana, unit spawn, SE, card use with the normal effect, then gauge
            // recovery for using a card.
            SoundManager.I.PlayOnShotSe(masterSe);

            // カード使用
            CardManager.Use(unit, BattleCard.UseEffectType.Normal);

            // ゲージ回復
            SkillManager.RecoveryByUseUnitCard();
        }

        /// <summary>
        /// スピード切り替え
        /// </summary>
        /// <param name="isSpeedUp"></param>
        private void ChangeBattleSpeed(bool isSpeedUp)
        {
            // SE再生
            var masterSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
            SoundManager.I.PlayOnShotSe(masterSe);

            // Speed steps through the enum's integer order. Going up past Pause wraps to
            // NormalSpeed, and going down below NormalSpeed wraps to Pause.
            int currentSpeed = (int)battleSpeed;

            // ＋
            if (isSpeedUp)
            {
                currentSpeed += 1;
                if (currentSpeed > (int)BattleSpeed.Pause)
                {
                    currentSpeed = (int)BattleSpeed.NormalSpeed;
                }
            }

            // －
            else
            {
                currentSpeed -= 1;
                if (currentSpeed < (int)BattleSpeed.NormalSpeed)
                {
                    currentSpeed = (int)BattleSpeed.Pause;
                }
            }

            battleSpeed = (BattleSpeed)currentSpeed;

            // Only DoubleSpeed is saved as speed-up. Pause and NormalSpeed both save false, so
            // InitGame restores either of them as NormalSpeed.
            DataManager.I.Cache.System.SetSpeedUpBattle(battleSpeed == BattleSpeed.DoubleSpeed);

            // タイムスケール変更
            Time.timeScale = GetTimeScale(battleSpeed);

            // timeScale and the view both follow the new speed immediately.
            speedView.SetBattleSpeed(battleSpeed);
        }

        /// <summary>
        /// タイムスケール変更
        /// </summary>
        /// <param name="speed"></param>
        private float GetTimeScale(BattleSpeed speed)
        {
            // NormalSpeed maps to 1, DoubleSpeed to 2 and Pause to 0. Any other value falls back
            // to 1.
            switch (speed)
            {
                case BattleSpeed.NormalSpeed:
                    return 1.0f;

                case BattleSpeed.DoubleSpeed:
                    return 2.0f;

                case BattleSpeed.Pause:
                    return 0.0f;
            }

            return 1.0f;
        }

        /// <summary>
        /// ポーズ
        /// </summary>
        private void Pause()
        {
            // ポーズ中は入力操作不可
            input.ChangeState(BattleInputController.State.None);

            // SE再生
            var masterSe = DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1);
            SoundManager.I.PlayOnShotSe(masterSe);

            // timeScale is set to 0 directly and battleSpeed is left unchanged, so Resume can
            // restore the speed the player chose.
            Time.timeScale = 0;

            var menuDialog = DialogManager.I.InstantiateGameMenuDialog();
            // Resuming closes the menu and restores speed and Battle input. Suspending marks units
            // as not summonable.
            menuDialog.OnResume(() =>
            {
                menuDialog.Close();
                Resume();
            });
            menuDialog.OnSuspend(() =>
            {
                UnitManager.SetCantBeSummoned();
            });
        }

        /// <summary>
        /// ポーズ解除
        /// </summary>
        public void Resume()
        {
            // Always restores Battle input, whatever state was active before the pause.
            Time.timeScale = GetTimeScale(battleSpeed);
            input.ChangeState(BattleInputController.State.Battle);
        }

        /// <summary>
        /// エネミーキャラいるか
        /// </summary>
        private bool ExistsEnemyCharacter()
        {
            // IDs of 0 or less, including the initial -1, mean no enemy character.
            return 0 < enemyCharacterId;
        }

        /// <summary>
        /// ボスBGMをHPが落ちてからの間隔に再生する
        /// </summary>
        IEnumerator PlayBossHeatUpBgm(float delay)
        {
            // The flag is set before the wait, so requests that arrive during the delay are
            // refused.
            isChangedBGM = true;

            // 遅延がある時は発動まで待つ
            yield return new WaitForSeconds(delay);

            // コルーチンの途中でBGMの曲が変わっているかもしれないから
            if (StateManager.State != State.Battle)
            {
                // If the battle has left the Battle state during the delay, for example by
                // reaching Finish, the heat-up BGM is not started.
                yield break;
            }

            // ボスBGMを発動
            SoundManager.I.PlayBgm(DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.BossBattleHeatUpBgmRID), false, true);
        }

        private void LoadSummonAbilityAssets(int id)
        {
            // An ID of 0 or less means the unit has no summon ability, and nothing is loaded.
            if (id <= 0)return;
            MasterSummonAbility.Data data = DataManager.I.MasterSummonAbility.Get(id);
            AssetLoader.I.LoadAsset(data.SummonEffectRID);
            AssetLoader.I.LoadAsset(data.AttackEffectRID);
            AssetLoader.I.LoadAsset(data.Se1RID);
        }

        private void LoadMoveAbilityAssets(int id)
        {
            // Same rule for move abilities: a non-positive ID loads nothing.
            if (id <= 0)return;
            MasterMoveAbility.Data data = DataManager.I.MasterMoveAbility.Get(id);
            AssetLoader.I.LoadAsset(data.EffectRID);
            AssetLoader.I.LoadAsset(data.Se1RID);
        }

        private void LoadAttackAbilityAssets(int id)
        {
            // Attack abilities load two effects and one SE.
            if (id <= 0)return;
            MasterAttackAbility.Data data = DataManager.I.MasterAttackAbility.Get(id);
            AssetLoader.I.LoadAsset(data.Effect1RID);
            AssetLoader.I.LoadAsset(data.Effect2RID);
            AssetLoader.I.LoadAsset(data.Se1RID);
        }

        private void LoadDefenseAbilityAssets(int id)
        {
            // Defense abilities load one effect and two SEs.
            if (id <= 0)return;
            MasterDefenseAbility.Data data = DataManager.I.MasterDefenseAbility.Get(id);
            AssetLoader.I.LoadAsset(data.EffectRID);
            AssetLoader.I.LoadAsset(data.Se1RID);
            AssetLoader.I.LoadAsset(data.Se2RID);
        }

        private void LoadDisappearAbilityAssets(int id)
        {
            // Disappear abilities load one effect and one SE.
            if (id <= 0)return;
            MasterDisappearAbility.Data data = DataManager.I.MasterDisappearAbility.Get(id);
            AssetLoader.I.LoadAsset(data.EffectRID);
            AssetLoader.I.LoadAsset(data.Se1RID);
        }

        private void LoadOtherAbilityAssets(int id)
        {
            // Other abilities load only an SE. Only deck units reach this loader.
            if (id <= 0)return;
            MasterOtherAbility.Data data = DataManager.I.MasterOtherAbility.Get(id);
            AssetLoader.I.LoadAsset(data.Se1RID);
        }

        private void LoadSoundUnitSeAssets(int id)
        {
            // Keyed by the unit ID rather than an ability ID, with the same rule that a
            // non-positive ID loads nothing.
            if (id <= 0)return;
            MasterSoundUnitSe.Data data = DataManager.I.MasterSoundUnitSe.Get(id);
            AssetLoader.I.LoadAsset(data.SummonRID);
            AssetLoader.I.LoadAsset(data.DisappearRID);
            AssetLoader.I.LoadAsset(data.AttackRID);
            AssetLoader.I.LoadAsset(data.LandingRID);
        }
    }
}
