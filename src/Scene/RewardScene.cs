/*
 * Builds the reward list shown after play and walks the player through claiming each reward in
 * turn. During preload it turns the cached reward IDs into RewardData entries (money, a character
 * level-up flag, or a choice of unit cards), loads the images and sounds they need, and then
 * clears the cached rewards. Input callbacks registered in OnSetup send each choice through
 * confirm dialogs and event playback, remove the claimed entry, and call NextReward. NextReward
 * returns to reward selection, or, once the list is empty, asks the player to trim the deck if it
 * is over the maximum. The input controller is set to None before dialogs and animations, and its
 * state is set again in their completion callbacks, so a second action cannot start while one is
 * still running.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Framework;
using Project.App.Reward;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Define;
using Project.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Project.Scene
{
    /// <summary>
    /// 報酬シーン
    /// </summary>
    public sealed class RewardScene : MainScene
    {
        /// <summary>
        /// Views wired in the inspector; the scene drives them all directly, and four are also
        /// exposed through the read-only properties below.
        /// </summary>
        [SerializeField] private NewHeaderView headerView;
        [SerializeField] private ObtainMoneyView moneyView;
        [SerializeField] private RewardListView listView;
        [SerializeField] private RewardUnitSelectView unitSelectView;
        [SerializeField] private DeckOverDeleteView deleteView;

        [SerializeField] private GuideView guideView;

        [SerializeField] private EventManager eventManager;
        [SerializeField] private RewardInputController input;

        [SerializeField] private Text titleText;

        public override SceneID ID => SceneID.Reward;

        /// <summary>
        /// Puts the three scene IDs in front of whatever the base class lists; a new sequence is
        /// built on each access.
        /// </summary>
        public override IEnumerable<SceneID> UseSceneIdList => new[]
        {
            SceneID.Profile,
            SceneID.BattleDeck,
            SceneID.Config,
        }.Concat(base.UseSceneIdList);

        public NewHeaderView HeaderView => headerView;
        public RewardListView ListView => listView;
        public RewardUnitSelectView UnitSelectView => unitSelectView;
        public DeckOverDeleteView DeleteView => deleteView;

        /// <summary>
        /// シーン生成直後（Awake 相当）の処理
        /// </summary>
        protected override void OnAwake()
        {
            // Each view is initialized before the unit select and delete panels are deactivated;
            // those two panels are opened later only by ChoiceUnit and ProcDeleteOverUnit.
            listView.Init();
            unitSelectView.Init();
            deleteView.Init();
            guideView.Init();
            unitSelectView.gameObject.SetActive(false);
            deleteView.gameObject.SetActive(false);

            // Input starts in None, so nothing is accepted until OnStart has finished opening the
            // list and its fade-in.
            input.ChangeState(RewardInputController.State.None);
        }

        /// <summary>
        /// 事前ロード処理
        /// </summary>
        public override IEnumerator OnPreLoad()
        {
            // 報酬イベントIDからデータを作成
            var cache = DataManager.I.Cache;
            // One counter runs across all reward IDs and all their table rows, so RewardData IDs
            // are unique within the scene and start at 1. The input callbacks look rewards up by
            // this ID.
            var index = 1;
            foreach (var rewardId in cache.Local.RewardIDList)
            {
                Debug.Log($"報酬ID : {rewardId}");

                // 報酬テーブルから報酬情報を取得
                var list = DataManager.I.MasterRewardTable.Get(rewardId);
                foreach (var reward in list)
                {
                    // 報酬データに格納
                    var rewardCard = DataManager.I.MasterRewardCard.Get(reward.RewardCardID);
                    // Effect types not handled here add no entry but still advance the index.
                    switch (rewardCard.EffectType)
                    {
                        case MasterRewardCard.EffectType.Money:
                            // お金
                            rewardDataList.Add(new RewardData(index, rewardCard.EffectType, reward.Val, rewardCard.RID, rewardCard.MessageTextID));
                            break;
                        case MasterRewardCard.EffectType.CharacterLevelUp:
                            // キャラクターレベルアップ
                            var status = cache.System.GetCharacterStatusCacheData(cache.Game.CharacterID);
                            // A level-up the character already has is dropped. The continue
                            // applies to the inner foreach, so index is not advanced; for example
                            // Money, an owned level-up, then Unit gives IDs 1 and 2.
                            if (status.ExistsLevelUpFlag(rewardCard.Flag))
                            {
                                continue;
                            }
                            rewardDataList.Add(new RewardData(index, rewardCard.EffectType, rewardCard.Flag, rewardCard.RID, rewardCard.MessageTextID));
                            break;
                        case MasterRewardCard.EffectType.Unit:
                            // ユニットカードの獲得候補者（カードを出した回数）をカウント
                            DataManager.I.Cache.Game.Result.AddCardObtainChanceCount();

                            // カード
                            var system = DataManager.I.Cache.System;
                            var game = DataManager.I.Cache.Game;
                            var localCache = DataManager.I.Cache.Local;

                            List<int> unitIdList = null;
                            // With no pre-drawn list, CardNum units are drawn by lot for the
                            // current character. Otherwise the first CardNum IDs are taken from
                            // the front of the pre-drawn list and removed, so the next Unit card
                            // gets the following ones. For example, [5,8,3,9] with CardNum 2 gives
                            // [5,8] and leaves [3,9]; the list must hold at least CardNum IDs at
                            // this point.
                            if (localCache.RewardUnitIDList == null)
                            {
                                // 事前に抽選した報酬カードのIDがない場合はここで抽選
                                unitIdList =
                                    DataManager.I.MasterRewardUnitLotTable.GetLottedUnitList(reward.RewardUnitLotID,
                                        rewardCard.CardNum,
                                        game.CharacterID,
                                        system);
                            }
                            else
                            {
                                unitIdList = new List<int>();
                                for(var i = 0; i < rewardCard.CardNum; i++){
                                    unitIdList.Add(localCache.RewardUnitIDList[0]);
                                    localCache.RewardUnitIDList.RemoveAt(0);
                                }
                            }

                            //報酬データに追加
                            rewardDataList.Add(new RewardData(index, rewardCard.EffectType, unitIdList, rewardCard.RID, rewardCard.MessageTextID));
                            break;
                    }

                    // Advanced once for each row that reaches this line, including rows whose
                    // effect type has no case.
                    index++;
                }
            }

            // リソースロード
            yield return StartCoroutine(LoadResource());

            // 報酬データを破棄
            cache.Local.ClearReward();
        }

        /// <summary>
        /// 表示適用処理
        /// </summary>
        public override void OnApply()
        {
            var cacheData = DataManager.I.Cache;
            // The header takes the game cache paired with the current character's status.
            headerView.ApplyParam((cacheData.Game, cacheData.System.GetCharacterStatusCacheData(cacheData.Game.CharacterID)));
            moneyView.ApplyParam(cacheData.Game.Money);
            // The view receives the whole list; from here on, entries are removed one at a time by
            // ID through RemoveListItem.
            listView.ApplyParam(rewardDataList);

            // The up/down footer matches the RewardSelect input state that OnStart enables.
            guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectUpDownAndDecision);
        }

        /// <summary>
        /// 初期セットアップ
        /// </summary>
        protected override void OnSetup()
        {
            listView.Setup();
            unitSelectView.Setup();
            deleteView.Setup();

            TextManager.I.AttachText(titleText, DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.RewardTitle), TextManager.FontType.Common);

            input.Setup();
            // An ID with no matching entry is ignored, and input stays in its current state.
            input.OnSelectedReward(id =>
            {
                var reward = rewardDataList.Find(x => x.ID == id);
                if (reward == null)
                {
                    return;
                }
                // 報酬入力制御を停止
                input.ChangeState(RewardInputController.State.None);

                // 報酬ごとの処理
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                // Money and level-up rewards are applied at once, then removed before moving on. A
                // Unit reward only opens the card choice and stays in the list until a card is
                // obtained or the reward is discarded.
                switch (reward.EffectType)
                {
                    case MasterRewardCard.EffectType.Money:
                        // お金
                        ObtainMoney(reward,
                            () =>
                            {
                                // Removal and advancing wait for the money event to finish, so the
                                // list does not change during the animation.
                                RemoveRewardData(reward, () =>
                                {
                                    NextReward();
                                });
                            });
                        break;
                    case MasterRewardCard.EffectType.CharacterLevelUp:
                        // キャラクターレベルアップ
                        ObtainCharacterLevelUp(reward,
                            () =>
                            {
                                RemoveRewardData(reward, () =>
                                {
                                    NextReward();
                                });
                            });
                        break;
                    case MasterRewardCard.EffectType.Unit:
                        // カード
                        guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectLeftRightAndDecision);
                        // ChoiceUnit switches input to UnitSelect once the select view has opened.
                        ChoiceUnit(reward);
                        break;
                }



            });
            // Discarding asks for confirmation. Cancel returns to UnitSelect with the panel still
            // open; confirm removes the reward without adding a unit, then closes the panel and
            // restores the up/down footer before advancing.
            input.OnDiscardReward(reward =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                // 入力制御を停止
                guideView.Close();
                input.ChangeState(RewardInputController.State.None);

                // ダイアログ表示
                var dialog = DialogManager.I.InstantiateRewardCardSkipConfimDialog();
                dialog.OnNegative(() =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
                    dialog.Close();
                    guideView.Open();
                    input.ChangeState(RewardInputController.State.UnitSelect);
                });
                dialog.OnPositive(() =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    dialog.Close();
                    guideView.Open();
                    // DiscardReward calls its callback synchronously, so the panel starts closing
                    // right after the dialog's Close call.
                    DiscardReward(reward, () =>
                    {
                        unitSelectView.Close(() =>
                        {
                            guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectUpDownAndDecision);
                            NextReward();
                        });
                    });
                });
            });
            // idx selects an entry of reward.UnitList. On confirm, the whole chain (add the unit,
            // remove the reward, close the panel, advance) runs only after the dialog has finished
            // closing.
            input.OnObtainUnit((reward, idx) =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                // 入力制御を停止
                guideView.Close();
                input.ChangeState(RewardInputController.State.None);

                // ダイアログ表示
                var dialog = DialogManager.I.InstantiateRewardCardConfimDialog();
                dialog.OnNegative(() =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
                    dialog.Close();
                    guideView.Open();
                    input.ChangeState(RewardInputController.State.UnitSelect);
                });
                dialog.OnPositive(() =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    dialog.Close(() =>
                    {
                        ObtainUnit(reward, idx, () =>
                        {
                            RemoveRewardData(reward, () =>
                            {
                                unitSelectView.Close(() =>
                                {
                                    guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectUpDownAndDecision);
                                    NextReward();
                                });
                            });
                        });
                    });
                    // Runs right away, not inside the Close callback, so the footer reappears
                    // while the dialog is still closing.
                    guideView.Open();
                });
            });
            // On confirm, the delete effect plays after the dialog closes, and then the card is
            // removed. If the deck is no longer over the limit the game flow moves on; otherwise
            // the footer and Delete input return so another card can be picked.
            input.OnDeleteCard(unit =>
            {
                // 入力制御を停止
                input.ChangeState(RewardInputController.State.None);

                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                guideView.Close();

                var dialog = DialogManager.I.InstantiateDeckOverDeleteConfirmDialog();
                dialog.OnNegative(() =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
                    dialog.Close();
                    guideView.Open();
                    input.ChangeState(RewardInputController.State.Delete);
                });
                dialog.OnPositive(() =>
                {
                    dialog.Close(() =>
                    {
                        deleteView.PlayDeleteEffect(unit, () =>
                        {
                            DeleteCard(unit);

                            // デッキオーバーしていなければ次の画面へ
                            if (!DataManager.I.Cache.Game.BattleDeck.IsOver)
                            {
                                GameFlowManager.I.Exec();
                                return;
                            }

                            // フッターを表示
                            guideView.Open();

                            // 入力制御を開始
                            input.ChangeState(RewardInputController.State.Delete);
                        });
                    });

                    // Plays when confirm is pressed, alongside the dialog close, not after the
                    // delete effect.
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.DeleteCard));
                });
            });
            input.OnOpenProfile(() =>
            {
                // The active state (RewardSelect, UnitSelect or Delete) is captured before it is
                // cleared, so the same mode comes back afterwards.
                var currentState = input.InputState;

                // 入力制御を停止
                input.ChangeState(RewardInputController.State.None);

                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                // The restore is stored in onResumeFromHeader rather than passed to OpenProfile.
                // Whenever that action runs, it brings back the state captured in this handler.
                onResumeFromHeader = () =>
                {
                    input.ChangeState(currentState);
                };
                headerView.OpenProfile(true);
            });
            input.OnOpenBattleDeck(() =>
            {
                var currentState = input.InputState;

                // 入力制御を停止
                input.ChangeState(RewardInputController.State.None);

                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                // Same capture-and-restore pattern as the profile handler, kept in the same field,
                // so the latest header action decides what is restored.
                onResumeFromHeader = () =>
                {
                    input.ChangeState(currentState);
                };
                headerView.OpenDeck(true);
            });
            // Unlike profile and deck, the game menu receives the restore as its own close
            // callback and also hides and reshows the footer.
            input.OnOpenGameMenu(() =>
            {
                var currentState = input.InputState;

                // フッター消去
                guideView.Close();

                // 入力制御を停止
                input.ChangeState(RewardInputController.State.None);

                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                // The state captured before None was set is restored here when the menu dialog is
                // closed.
                headerView.OpenGameMenuDialog(() =>
                {
                    // フッター表示
                    guideView.Open();

                    input.ChangeState(currentState);
                });
            });
        }
        /// <summary>
        /// 画面開き終わり後の初期化
        /// </summary>
        protected override void OnInit()
        {
            // 画面表示
            headerView.Open();
            // Header, money and footer open here; the reward list opens separately in OnStart so
            // that its fade-in can gate input.
            moneyView.Open();
            guideView.Open();
        }

        /// <summary>
        /// シーン開始
        /// </summary>
        public override void OnStart()
        {
            // Input is enabled only after the list has opened and its fade-in has finished.
            listView.Open(() =>
            {
                listView.PlayRewardMenuFadeIn(() =>
                {
                    // 入力制御を開始
                    input.ChangeState(RewardInputController.State.RewardSelect);
                });
            });

            // BGM再生
            SoundManager.I.PlayBgm(DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.RewardBgmRID), false, true);
        }

        /// <summary>
        /// シーン終了
        /// </summary>
        public override void OnClose()
        {
            // 入力制御を停止
            input.ChangeState(RewardInputController.State.None);
            // BGMフェードアウト
            SoundManager.I.FadeOutBgm(1.0f);
        }

        /// <summary>
        /// シーン終了時のイベント
        /// </summary>
        public override void OnFinish()
        {
            // Sets the transition style used when leaving this scene.
            SceneManager.I.Get<TransitionScene>().ChangeTransition(TransitionScene.TransitionType.SingleColor);
        }

        /// <summary>
        /// 操作インターフェイス切り替え時イベント
        /// </summary>
        public override void OnChangeInputInterface()
        {
            // Forwards the input-device change to every view whose content depends on it; the list
            // and money views are not told.
            guideView.OnChangeInputInterface();
            headerView.OnChangeInputInterface();
            unitSelectView.OnChangeInputInterface();
            deleteView.OnChangeInputInterface();
        }

        /// <summary>
        /// リソースロード
        /// </summary>
        private IEnumerator LoadResource()
        {
            // デッキのキャラクター
            foreach (var unit in DataManager.I.Cache.Game.BattleDeck.UnitList)
            {
                // Card images for every unit already in the deck are requested up front.
                var resource = DataManager.I.MasterUnitResource.Get(unit.ID);
                AssetLoader.I.LoadAsset(resource.CardImageRID);
            }

            // Reads rewardDataList, so it must run after OnPreLoad has built the list, which is
            // why the preload loop comes first.
            foreach (var reward in rewardDataList)
            {
                // Entries without a unit list are skipped.
                if (reward.UnitList == null)
                {
                    continue;
                }
                
                // 報酬カードの抽選中キャラクター
                foreach (var unitId in reward.UnitList)
                {
                    var resource = DataManager.I.MasterUnitResource.Get(unitId);
                    AssetLoader.I.LoadAsset(resource.CardImageRID);
                }
            }

            // 他サウンド
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.RewardBgmRID));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PrincessLevelUp));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.GetMoney));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.DeleteCard));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleOverrideStart));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.GetCard));
            // ボイス
            AssetLoader.I.LoadAsset(VoiceManager.I.GetPlayingCharacterLevelUpVoice());
            AssetLoader.I.LoadAsset(VoiceManager.I.GetPlayingCharacterQuitVoiceRID());

            // The LoadAsset calls above only start loading; this waits one frame at a time until
            // the loader reports it is no longer loading.
            while (AssetLoader.I.IsLoading)
            {
                yield return null;
            }
        }

        /// <summary>
        /// 報酬カードリスト
        /// </summary>
        private List<RewardData> rewardDataList = new List<RewardData>();

        /// <summary>
        /// お金を獲得
        /// </summary>
        private void ObtainMoney(RewardData reward, System.Action onFinish)
        {
            // Money is read before and after AddMoney so the event can count from the old total to
            // the new one; for example, 30 added to 120 plays from 120 to 150.
            var cacheData = DataManager.I.Cache;
            var beforeMoney = cacheData.Game.Money;
            cacheData.Game.AddMoney(reward.Val);
            var afterMoney = cacheData.Game.Money;

            // イベント再生
            eventManager.PlayMoneyObtainEvent(beforeMoney, afterMoney, onFinish);
        }

        /// <summary>
        /// キャラクターレベルアップ
        /// </summary>
        private void ObtainCharacterLevelUp(RewardData reward, System.Action onFinish)
        {
            // reward.Val holds the level-up flag stored during preload, and the level is read
            // after the flag has been added. The achievement check runs right away, without
            // waiting for the event.
            var cacheData = DataManager.I.Cache;
            var characterCacheData = cacheData.System.GetCharacterStatusCacheData(cacheData.Game.CharacterID);
            characterCacheData.AddLevelUpFlag(reward.Val);
            var afterLevel = characterCacheData.Level;

            // イベント再生
            eventManager.PlayCharaLevelUpEvent(listView.SelectButtonTransform.position, afterLevel, onFinish);

            // キャラクターレベルチェック
            AchievementManager.I.CheckAllCharacterLevelMax();
        }

        /// <summary>
        /// 配置するカードの選択狀態に
        /// </summary>
        private void ChoiceUnit(RewardData reward)
        {
            // The view is given the reward together with the player rank before it opens.
            unitSelectView.ApplyParam((reward, DataManager.I.Cache.System.PlayerRank));
            unitSelectView.Open(() =>
            {
                // 入力制御を開始
                input.ChangeState(RewardInputController.State.UnitSelect);
            });
        }

        /// <summary>
        /// カードを獲得する。
        /// </summary>
        public void ObtainUnit(RewardData reward, int idx, System.Action onFinish)
        {
            var cacheData = DataManager.I.Cache;
            // The chosen unit is added with the current player rank. The event gets the new deck
            // size and its position is taken from the selected card.
            cacheData.Game.AddUnit(reward.UnitList[idx], cacheData.System.PlayerRank);

            var position = unitSelectView.SelectCardTransform.position;
            // イベント再生
            eventManager.PlayUnitObtainEvent(position, cacheData.Game.BattleDeck.UnitList.Count, onFinish);
        }

        /// <summary>
        /// カードを削除
        /// </summary>
        /// <returns>削除失敗したら false。左記以外は true</returns>
        private bool DeleteCard(UnitData unit)
        {
            // If the deck refuses the deletion, neither view is updated and false is returned.
            var cacheData = DataManager.I.Cache;
            if (!cacheData.Game.BattleDeck.DeleteUnit(unit))
            {
                return false;
            }

            // ヘッダービュー部分の更新
            headerView.ApplyDeckNum(cacheData.Game.BattleDeck.UnitList.Count);

            // オーバー削除ビューの更新
            deleteView.ApplyUnitList(DataManager.I.Cache.Game);

            return true;
        }

        /// <summary>
        /// 報酬を破棄
        /// </summary>
        private void DiscardReward(RewardData reward, System.Action onFinish)
        {
            // Nothing is granted; the reward is only removed from the data and the list view.
            RemoveRewardData(reward, onFinish);
        }

        /// <summary>
        /// 報酬リストの報酬データを消す
        /// </summary>
        private void RemoveRewardData(RewardData reward, System.Action onFinish)
        {
            // データ進行
            rewardDataList.Remove(reward);
            // ビュー進行
            listView.RemoveListItem(reward.ID);

            // The callback runs synchronously after both removals.
            onFinish?.Invoke();
        }

        /// <summary>
        /// 次の報酬へ
        /// </summary>
        private void NextReward()
        {
            // 報酬が残っていなければ次シーンへ
            if (rewardDataList.Count <= 0)
            {
                // With nothing left, play moves to the deck-size check instead of re-enabling
                // reward selection.
                StartCoroutine(ProcDeleteOverUnit());
                return;
            }

            // 入力制御を開始
            input.ChangeState(RewardInputController.State.RewardSelect);
        }

        /// <summary>
        /// 所持数オーバー削除処理。
        /// </summary>
        private IEnumerator ProcDeleteOverUnit()
        {
            // When the deck is within the limit, the game flow moves on at once and no deletion UI
            // is shown.
            if (!DataManager.I.Cache.Game.BattleDeck.IsOver)
            {
                GameFlowManager.I.Exec();
                yield break;
            }
            
            // The number of cards that must go; for example, 23 cards with a maximum of 20 gives
            // 3.
            var overCount = DataManager.I.Cache.Game.BattleDeck.UnitList.Count - GameConfig.DeckNumMax;
            deleteView.ApplyParam((DataManager.I.Cache.Game, overCount));
            guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectAndDecision);
            // Delete input starts only once the panel has opened; OnDeleteCard then handles each
            // pick until the deck is no longer over.
            deleteView.Open(() =>
            {
                // 入力制御を開始
                input.ChangeState(RewardInputController.State.Delete);
            });
        }
    }
}
