/*
 * Runs the camp scene between chapters, where the player picks one of three cards: search, upgrade
 * a deck card, or delete a deck card. OnPreLoad reads the chapter and camp master rows, draws a
 * search background and search units, then loads their assets. OnSetup wires every
 * CampInputController callback, and each callback moves the controller through its State values.
 * Most callbacks set State.None first so no input is taken while a dialog, view transition or
 * effect plays, then restore a concrete state when that ends. Card results go to the shared cache
 * in DataManager, and GameFlowManager is told to continue the flow.
 */
using Framework;
using Project.App.Battle;
using Project.App.Camp;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Project.Scene
{
    /// <summary>
    /// Scene controller that owns the camp views and keeps the current search draw in two fields,
    /// which OnPreLoad fills and the searching event and loader read.
    /// </summary>
    public sealed class CampScene : MainScene
    {
        #region Member

        /// <summary>ヘッダー</summary>
        [SerializeField]
        Project.UI.NewHeaderView headerView = default;

        /// <summary>背景ビュー</summary>
        [SerializeField]
        CampBgView bgView = default;

        /// <summary>メインビュー</summary>
        [SerializeField]
        CampMainView mainView = default;

        /// <summary>育成ビュー</summary>
        [SerializeField]
        CampUpgradeView upgradeView = default;

        /// <summary>削除ビュー</summary>
        [SerializeField]
        CampDeleteView deleteView = default;

        /// <summary>ガイドビュー</summary>
        [SerializeField]
        GuideView guideView = default;

        /// <summary>捜索イベント</summary>
        [SerializeField]
        CampSearchingEvent searchingEvent = default;

        /// <summary>入力</summary>
        [SerializeField]
        CampInputController input = default;

        /// <summary>チュートリアル</summary>
        [SerializeField]
        CampTutorialController tutorial = default;

        /// <summary>検索対象の背景RID</summary>
        int searchBgRid = default;

        /// <summary>検索対象のユニットリスト</summary>
        List<BattleUnitData> searchUnitDataList = new List<BattleUnitData>();

        #endregion

        #region Property

        /// <summary>シーンID</summary>
        public override SceneID ID => SceneID.Camp;

        /// <summary>使用シーンリスト</summary>
        public override IEnumerable<Framework.BaseScene.SceneID> UseSceneIdList => new Framework.BaseScene.SceneID[]
        {
            Framework.BaseScene.SceneID.Profile, // プロフィールシーン
            Framework.BaseScene.SceneID.BattleDeck, // 決戦デッキ
            Framework.BaseScene.SceneID.Config,     // アプリコンフィグ
        }.Concat(base.UseSceneIdList);

        /// <summary>ヘッダー</summary>
        public Project.UI.NewHeaderView HeaderView => headerView;

        /// <summary>メインビュー</summary>
        public CampMainView MainView => mainView;

        /// <summary>育成ビュー</summary>
        public CampUpgradeView UpgradeView => upgradeView;

        /// <summary>削除ビュー</summary>
        public CampDeleteView DeleteView => deleteView;

        /// <summary>チャプターデータ</summary>
        public MasterChapterTable.Data ChapterData { get; private set; }

        /// <summary>キャンプデータ</summary>
        public MasterCampTable.Data CampData { get; private set; }

        /// <summary>入力コントローラ</summary>
        public CampInputController Input => input;

        #endregion

        #region Life

        /// <summary>
        /// Initialises each view once. The upgrade, delete and searching objects start hidden
        /// because they are only shown after their card is used.
        /// </summary>
        protected override void OnAwake()
        {
            bgView.Init();
            mainView.Init();
            upgradeView.Init();
            deleteView.Init();
            guideView.Init();

            upgradeView.gameObject.SetActive(false);
            deleteView.gameObject.SetActive(false);
            searchingEvent.gameObject.SetActive(false);
        }

        /// <summary>
        /// Order matters: ChapterData must be set before LotSearchingBg reads its
        /// OpponentCharacterID. Both draws must finish before LoadResource, which loads the drawn
        /// background and unit textures.
        /// </summary>
        public override IEnumerator OnPreLoad()
        {
            var cache = DataManager.I.Cache;
            
            // チャプター情報を取得
            this.ChapterData = DataManager.I.MasterChapterTable.Get(cache.Game.CharacterID, cache.Game.Chapter);
            // CampData is kept for ProcSearching, which takes the reward table ID from it.
            this.CampData = DataManager.I.MasterCampTable.Get(this.ChapterData.CampID);

            // 捜索抽選
            LotSearchingBg();
            LotSearchingUnit();

            // リソースのロード処理
            yield return StartCoroutine(this.LoadResource());
        }

        /// <summary>
        /// Pushes the cached game state into the header, main, upgrade and delete views, then shows
        /// the guide with the select/decide footer.
        /// </summary>
        public override void OnApply()
        {
            var cache = DataManager.I.Cache;

            mainView.ApplyParam(cache.Game.Money);
            headerView.ApplyParam((cache.Game, cache.System.GetCharacterStatusCacheData(cache.Game.CharacterID)));
            upgradeView.ApplyParam((cache.Game, 1));
            deleteView.ApplyParam((cache.Game, 1));
            guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectLeftRightAndDecision);
            guideView.Open();
        }

        /// <summary>
        /// searchingEvent.Setup receives the unit list and background ID drawn by LotSearchingUnit
        /// and LotSearchingBg. Input starts in State.None, so nothing is accepted until OnStart
        /// enables card selection.
        /// </summary>
        protected override void OnSetup()
        {
            mainView.Setup();
            upgradeView.Setup();
            deleteView.Setup();
            searchingEvent.Setup(searchUnitDataList, searchBgRid);
            input.Setup();

            input.ChangeState(CampInputController.State.None);
            // Runs when a card is chosen from the main view. Delete and Upgrade are refused when
            // the deck forbids them. In that case an error dialog is shown and the earlier input
            // state is put back afterwards.
            input.OnDecidedCard((CampMainView.CardType card) =>
            {
                // デッキのカードを１枚しか持っていない場合は
                // 削除と育成を実行出来ないようにする
                if ((card == CampMainView.CardType.Delete && !DataManager.I.Cache.Game.BattleDeck.CanDelete) ||
                    (card == CampMainView.CardType.Upgrade && !DataManager.I.Cache.Game.BattleDeck.CanUpgrade))
                {
                    // 選択肢の入力を不可にする
                    var state = input.InputState;
                    // Input is blocked while the error dialog is open. The state captured just
                    // above is restored by the dialog's positive handler.
                    input.ChangeState(CampInputController.State.None);

                    guideView.Close();
                    var dialog = (card == CampMainView.CardType.Delete) ?
                        DialogManager.I.InstantiateCampDeleteErrorDialog() :
                        DialogManager.I.InstantiateCampUpgradeErrorDialog();
                    dialog.OnPositive(() =>
                    {
                        dialog.Close(null);
                        guideView.Open();
                        input.ChangeState(state);
                    });
                    return;
                }

                // SEを再生
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CampMenuDecide));

                // Chosen card passes its checks: it is confirmed and input moves to
                // CardSelectAfter, where a second decision uses the card and cancel returns to
                // selection.
                mainView.ConfirmSelectCard();
                guideView.ApplyParam(MasterGuideFooterConst.ROW.CancelAndDecision);
                input.ChangeState(CampInputController.State.CardSelectAfter);
            });

            // Uses the confirmed card. Input stays in State.None until the chosen path sets its
            // own state or leaves the scene.
            input.OnUseCard((CampMainView.CardType card) =>
            {
                input.ChangeState(CampInputController.State.None);

                // SEを再生
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CampMenuDecide));

                switch (card)
                {
                    // Search plays the searching event and reward draw to the end, and only then
                    // switches the game flow to Camp_Search and runs it.
                    case CampMainView.CardType.Searching:
                    {
                        guideView.Close();
                        StartCoroutine(
                            ProcSearching(() =>
                            {
                                GameFlowManager.I.ChangeFlow(GameFlowManager.FlowType.Camp_Search);
                                GameFlowManager.I.Exec();
                            })
                        );
                        break;
                    }

                    // The main view closes first, then the book background and upgrade view open.
                    // Upgrade input is enabled only from the view's onStart callback, so no input
                    // arrives mid-transition.
                    case CampMainView.CardType.Upgrade:
                    {
                        mainView.Close(() =>
                        {
                            bgView.OpenBook();
                            upgradeView.Open(
                                onStart: () =>
                                {
                                    input.ChangeState(CampInputController.State.Upgrade);
                                }
                            );

                            // ガイドの表示を切り替える
                            guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectAndDecision);
                        });
                        break;
                    }

                    // Same sequence as Upgrade, ending in the Delete input state.
                    case CampMainView.CardType.Delete:
                    {
                        mainView.Close(() =>
                        {
                            bgView.OpenBook();
                            deleteView.Open(
                                onStart: () =>
                                {
                                    input.ChangeState(CampInputController.State.Delete);
                                }
                            );

                            // ガイドの表示を切り替える
                            guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectAndDecision);
                        });
                        break;
                    }
                }
            });

            // Undoes the confirmation from OnDecidedCard and returns to choosing among the three
            // cards.
            input.OnCancelCard(() =>
            {
                mainView.CancelSelectCard();

                // SEを再生
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));

                guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectAndDecision);
                input.ChangeState(CampInputController.State.CardSelectBefore);
            });

            // Handles a unit picked in the upgrade view. A unit that cannot be upgraded is ignored
            // and the input state is left unchanged.
            input.OnUpgradeCard((UnitData unit) =>
            {
                // 現在のユニットが育成不可の場合は処理しない
                if (!unit.CanUpgrade) { return; }

                input.ChangeState(CampInputController.State.None);

                // SEを再生：CommonDecide1
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                guideView.Close();
                var dialog = DialogManager.I.InstantiateCampUpgradeDialog();
                // Cancelling waits for the dialog to finish closing before the guide reappears and
                // upgrade input comes back.
                dialog.OnNegative(() =>
                {
                    dialog.Close(() =>
                    {
                        guideView.Open();
                        input.ChangeState(CampInputController.State.Upgrade);
                    });

                    // SEを再生：Cancel
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
                });
                // Confirming closes the dialog, then plays the effect. The first callback applies
                // the upgrade and the second advances the game flow.
                dialog.OnPositive(() =>
                {
                    dialog.Close(() =>
                    {
                        upgradeView.PlayUpgradeEffect(() =>
                        {
                            UpgradeCard(unit);
                        }, () =>
                        {
                            GameFlowManager.I.Exec();
                        });
                    });

                    // SEを再生：StrengthenCard
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.StrengthenCard));
                });
            });

            // Handles a unit picked in the delete view. Unlike upgrade, there is no per-unit check
            // before the confirm dialog.
            input.OnDeleteCard((UnitData unit) =>
            {
                input.ChangeState(CampInputController.State.None);

                guideView.Close();

                // SEを再生：CommonDecide1
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                var dialog = DialogManager.I.InstantiateCampDeleteDialog();
                // Cancelling restores the guide and delete input at once instead of waiting for
                // the dialog close to finish.
                dialog.OnNegative(() =>
                {
                    dialog.Close(null);

                    // SEを再生：Cancel
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
                    guideView.Open();
                    input.ChangeState(CampInputController.State.Delete);
                });
                // Confirming plays the delete effect for the unit, then removes it from the deck
                // and advances the game flow.
                dialog.OnPositive(() =>
                {
                    dialog.Close(() =>
                    {
                        deleteView.PlayDeleteEffect(unit, () =>
                        {
                            this.DeleteCard(unit);
                            GameFlowManager.I.Exec();
                        });
                    });

                    // SEを再生：DeleteCard
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.DeleteCard));
                });
            });

            // Profile and deck screens open from the header. The input state before opening is
            // captured and stored in onResumeFromHeader, so that callback can return input to
            // exactly where the player was.
            input.OnOpenProfile(() =>
            {
                var state = input.InputState;
                input.ChangeState(CampInputController.State.None);

                // SEを再生：CommonDecide1
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                this.onResumeFromHeader = () =>
                {
                    input.ChangeState(state);
                };
                headerView.OpenProfile(true);
            });
            input.OnOpenBattleDeck(() =>
            {
                var state = input.InputState;
                input.ChangeState(CampInputController.State.None);

                // SEを再生：CommonDecide1
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                this.onResumeFromHeader = () =>
                {
                    input.ChangeState(state);
                };
                headerView.OpenDeck(true);
            });
            // The game menu hides the guide and passes its own close callback, which restores the
            // guide and the captured input state.
            input.OnOpenGameMenu(() =>
            {
                var state = input.InputState;
                input.ChangeState(CampInputController.State.None);

                guideView.Close();

                // SEを再生：CommonDecide1
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                headerView.OpenGameMenuDialog(() =>
                {
                    guideView.Open();
                    input.ChangeState(state);
                });
            });

            headerView.Open();
        }

        /// <summary>
        /// Card selection is enabled only after the main view's open completes. The background
        /// opens and the bonfire BGM starts without waiting for it.
        /// </summary>
        public override void OnStart()
        {
            bgView.Open();
            mainView.Open(() =>
            {
                // 初回プレイ
                if (!tutorial.IsFinished)
                {
                    tutorial.OnFinish(() =>
                    {
                        headerView.Interactable = true;
                        input.ChangeState(CampInputController.State.CardSelectBefore);

                        // ボイス再生
                        SoundManager.I.PlaySystemVoice(
                            DataManager.I.Cache.Game.CharacterID,
                            VoiceManager.I.GetPlayingCharacterCampVoiceRID());
                    });
                    tutorial.StartTutorial();
                    return;
                }

                // Normal path with the tutorial already done: card selection starts and the
                // character's camp voice plays.
                input.ChangeState(CampInputController.State.CardSelectBefore);

                // ボイス再生
                SoundManager.I.PlaySystemVoice(
                    DataManager.I.Cache.Game.CharacterID,
                    VoiceManager.I.GetPlayingCharacterCampVoiceRID());
            });
            
            // BGM再生
            SoundManager.I.PlayBgm(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BonFire), false, true);
        }

        /// <summary>
        /// Blocks input while leaving and fades the BGM out, with 1.5 as the fade argument.
        /// </summary>
        public override void OnClose()
        {
            input.ChangeState(CampInputController.State.None);
            SoundManager.I.FadeOutBgm(1.5f);
        }

        public override void OnFinish()
        {
            // Sets the transition scene to its single-colour type for the change away from camp.
            SceneManager.I.Get<TransitionScene>().ChangeTransition(TransitionScene.TransitionType.SingleColor);
        }

        /// <summary>
        /// Forwards an input-device change to the views that show input prompts. The main view is
        /// not among them.
        /// </summary>
        public override void OnChangeInputInterface()
        {
            this.guideView.OnChangeInputInterface();
            this.headerView.OnChangeInputInterface();
            this.upgradeView.OnChangeInputInterface();
            this.deleteView.OnChangeInputInterface();
        }

        #endregion

        #region 検索

        /// <summary>
        /// 検索の抽選を行う：背景
        /// </summary>
        void LotSearchingBg()
        {
            // Candidate backgrounds come from the search resource table, keyed by the chapter's
            // opponent character.
            var bgDataList = DataManager.I.MasterCampSearchResource.GetFromCharacterID(this.ChapterData.OpponentCharacterID);

            // ランダムに背景を選出
            var index = Random.Range(0, bgDataList.Count);
            // UnityEngine.Random.Range with ints excludes the max. For example, with 3 candidates
            // the index is 0, 1 or 2.
            this.searchBgRid = bgDataList[index].BgRID;
        }

        /// <summary>
        /// 検索の抽選を行う：ユニット
        /// </summary>
        void LotSearchingUnit()
        {
            // Cleared first so a repeated draw does not stack units from an earlier call.
            this.searchUnitDataList.Clear();

            // デッキのユニットIDリストを生成
            var deckCardUnitList = DataManager.I.Cache.Game.BattleDeck.UnitList;
            // IDs are copied into a separate list so that removing picked entries does not touch
            // the deck itself.
            var cardUnitIDList = new List<int>();
            foreach (var card in deckCardUnitList)
            {
                cardUnitIDList.Add(card.ID);
            }

            // ランダムに出現するユニットを選出
            var unitNum = this.searchingEvent.MaxUnit;
            // Draws without replacement up to the searching event's MaxUnit. With deck IDs [5, 8,
            // 9] and MaxUnit 2, two different IDs are picked. A deck with fewer cards than MaxUnit
            // stops early through the break once the list is empty.
            for (int i = 0; i < unitNum; i++)
            {
                var index = Random.Range(0, cardUnitIDList.Count);

                this.searchUnitDataList.Add(new BattleUnitData(cardUnitIDList[index], 0, 1, false));
                // Removing the picked ID keeps the same card from being drawn twice.
                cardUnitIDList.RemoveAt(index);

                if (cardUnitIDList.Count <= 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// リソースのロード処理
        /// </summary>
        IEnumerator LoadResource()
        {
            // Every card image in the current deck is requested, not only the drawn units, because
            // the views show the whole deck.
            foreach (var card in DataManager.I.Cache.Game.BattleDeck.UnitList)
            {
                // ユニットのリソースRIDを取得してロード
                var unitData = DataManager.I.MasterUnitResource.Get(card.ID);
                AssetLoader.I.LoadAsset(unitData.CardImageRID);
            }

            // Relies on the draws already having filled searchUnitDataList and searchBgRid.
            foreach (var searchUnitData in searchUnitDataList)
            {
                AssetLoader.I.LoadAsset(searchUnitData.UnitTextureRID);
            }

            AssetLoader.I.LoadAsset(searchBgRid);

            // Each sound effect and voice the scene plays later is requested here, so playback
            // does not wait on loading.
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BonFire));

            // カードを選択時
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));

            // 決定、戻るボタンを押した時
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CampMenuDecide));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

            // カード育成・削除時
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.StrengthenCard));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.DeleteCard));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));

            // 捜索時
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CampSearch));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CampSearchFinish));

            // ボイス
            AssetLoader.I.LoadAsset(VoiceManager.I.GetPlayingCharacterCampVoiceRID());
            AssetLoader.I.LoadAsset(VoiceManager.I.GetPlayingCharacterQuitVoiceRID());

            // リソースがある場合はロード完了を待つ
            while (AssetLoader.I.IsLoading)
            {
                // All requests go in before waiting. The coroutine then yields one frame at a time
                // until the loader reports nothing loading, which lets OnPreLoad finish only after
                // the assets are ready.
                yield return null;
            }
        }

        #endregion

        #region カード

        /// <summary>
        /// 選択しているカードを育成する処理
        /// </summary>
        void UpgradeCard(UnitData unit)
        {
            var cache = DataManager.I.Cache;

            // The unit is changed in place, then the upgrade view list is rebuilt from the cached
            // game so it shows the new level.
            unit.Upgrade();
            upgradeView.ApplyUnitList(cache.Game);
        }

        /// <summary>
        /// カードを削除する処理
        /// </summary>
        /// <returns>削除に成功したか</returns>
        bool DeleteCard(UnitData unit)
        {
            var cache = DataManager.I.Cache;
            // The deck decides whether removal succeeds. On failure nothing else is updated and
            // false is returned.
            var isSucceed = cache.Game.BattleDeck.DeleteUnit(unit);

            if (!isSucceed)
            {
                return false;
            }
            else
            {
                // カードの残り枚数とコストを反映させる
                headerView.ApplyParam((cache.Game, cache.System.GetCharacterStatusCacheData(cache.Game.CharacterID)));
            }

            return true;
        }

        #endregion

        #region Coroutine

        /// <summary>
        /// 捜索処理
        /// </summary>
        IEnumerator ProcSearching(System.Action onFinish)
        {
            // イベント開始
            searchingEvent.Play();

            // Waits frame by frame for the searching event to finish before any reward is drawn.
            while (searchingEvent.IsPlaying)
            {
                yield return null;
            }

            // 報酬リストから抽選する
            var rewardList = DataManager.I.MasterCampSearchRewardTable.Get(this.CampData.SearchRewardID);

            // Sum of all LotRate weights. It sets the range of the draw below.
            var totalRewardRate = 0;
            foreach (var rewardData in rewardList)
            {
                totalRewardRate += rewardData.LotRate;
            }

            // Picks a weighted reward with draw in 1..total. Example: rates 30 and 70 give total
            // 100; a draw of 30 lands on the first entry (30-30=0), a draw of 31 on the second
            // (31-30=1, then 1-70<0). Entries with rate 0 are never picked, since a zero
            // subtraction cannot take a positive draw down to 0.
            var lotRewardRate = Random.Range(0, totalRewardRate) + 1;
            foreach (var rewardData in rewardList)
            {
                lotRewardRate -= rewardData.LotRate;

                // The first entry that brings the remaining draw to zero or below wins. Only that
                // reward ID is added to the local cache.
                if (lotRewardRate <= 0)
                {
                    Debug.Log("キャンプ抽選結果：" + rewardData.RewardID);

                    DataManager.I.Cache.Local.AddRewardID(rewardData.RewardID);
                    break;
                }
            }

            // Runs whether or not a reward was added. With an empty reward list the loop adds
            // nothing, and the flow still continues.
            onFinish?.Invoke();
        }

        #endregion
    }
}
