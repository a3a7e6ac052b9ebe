/*
 * Runs the shop screen, where the player buys rolled cards, rerolls the stock, upgrades deck cards
 * or removes them, all paid from the cached game money. OnPreLoad reads chapter and shop master
 * data, sets the three prices from their base values, rolls the first product list and waits for
 * card images and sounds to load. OnSetup then registers input callbacks: menu callbacks switch
 * the visible page, and the buy, reload, upgrade and delete callbacks each check for an error,
 * open a confirmation dialog with input set to None, and on confirm run the matching private
 * action. The shared state is the growing prices, the reload count and the open page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Framework;
using Project.UI;
using Project.App.Shop;
using Project.Common;
using Project.Data;
using Project.App.Common;
using System;

namespace Project.Scene
{
    /// <summary>
    /// ショップシーンクラス。
    /// </summary>
    public sealed class ShopScene : MainScene
    {
        //----------<SerializeField>----------//.
        #region SerializeField
        // ヘッダー表示ビュー.
        [SerializeField]
        NewHeaderView headerView;
        /// <summary>
        /// Read-only accessors expose the serialized views and the input controller to other code;
        /// the backing fields are assigned in the Unity inspector, not here.
        /// </summary>
        public NewHeaderView HeaderView { get { return headerView; } }
        // メニュー用ビュ−.
        [SerializeField]
        ShopMenuView menuView;
        public ShopMenuView MenuView { get { return menuView; } }
        // 所持金表示用ビュー.
        [SerializeField]
        private ObtainMoneyView moneyView;
        public ObtainMoneyView MoneyView { get { return moneyView; } }
        // ショップ表示用ビュー.
        [SerializeField]
        ShopView shopView;
        public ShopView ShopView { get { return shopView; } }
        // カード強化用ビュー.
        [SerializeField]
        private ShopUpgradeView upgradeView;
        public ShopUpgradeView UpgradeView { get { return upgradeView; } }
        // カード削除用ビュー.
        [SerializeField]
        ShopDeleteView deleteView;
        public ShopDeleteView DeleteView { get { return deleteView; } }
        // ショップページが開いているときにタッチ操作をブロックするビュー
        [SerializeField]
        ShopPageTouchBlockView pageBlockView;
        // ガイドフッタービュー.
        [SerializeField]
        GuideView guideView;
        // ショップシーン入力管理クラス
        [SerializeField]
        ShopInputController input;
        public ShopInputController Input { get { return input; } }
        // ユニット獲得演出
        [SerializeField]
        UnitObtainEvent unitObtainEvent;
        // チュートリアル管理クラス
        [SerializeField]
        ShopTutorialController tutorial;
        #endregion

        /// <summary>
        /// Identifies this scene as the shop to the scene system.
        /// </summary>
        public override BaseScene.SceneID ID => SceneID.Shop;
        /// <summary>
        /// Adds the profile, battle deck and config scenes to whatever the base class already
        /// lists, so the header can open those screens from the shop.
        /// </summary>
        public override IEnumerable<SceneID> UseSceneIdList => new[] { SceneID.Profile, SceneID.BattleDeck, SceneID.Config }.Concat(base.UseSceneIdList);
    
        // キャラクター情報
        public Data.MasterChapterTable.Data ChapterData { get; private set; }
        // ショップマスターデータ
        public Data.MasterShopTable.Data ShopData { get; private set; }
        // 商品リスト
        public List<ShopProductData> ProductList { get; private set; } = new List<ShopProductData>();
        // レアリティ抽選テーブル
        public Data.MasterShopRarityLotTable.Data RarityLotTable     { get; private set; }
        // リロード価格
        public int ReloadPrice { get; private set; }
        // カード強化価格
        public int UpgradePrice { get; private set; }
        // カード削除価格
        public int DeletePrice { get; private set; }
        // ショップをリロードした回数.
        int shopReloadCount;
        // 現在開いているページ
        private IShopPageView currentPageView = null;

        // 更新処理で行う依存関係の無い最低限の初期化処理.
        protected override void OnAwake()
        {
            // 必要なビューやコンポーネントを初期化
            unitObtainEvent.RootObject.SetActive(false);
            // Each page view is initialized here, before OnPreLoad, so it holds no data yet;
            // ApplyParam in OnApply fills it later.
            menuView.Init();
            shopView.Init();
            upgradeView.Init();
            deleteView.Init();
            guideView.Init();
            // Input starts in None, so nothing reacts until OnStart opens the menu and sets
            // MenuSelect.
            input.ChangeState(ShopInputController.State.None);
            // The block view starts open because the cursor begins on the menu, not inside a page;
            // it is closed when a page menu is chosen and reopened on page cancel.
            pageBlockView.Open();
        }

        /// <summary>
        /// 事前リソースロード（ローディングなどでは現在のシーン表示中に行われます）.
        /// </summary>
        public override IEnumerator OnPreLoad()
        {
            // Reads the current character and chapter from the cache to find the chapter row,
            // whose ShopID picks the shop row; ShopData and RarityLotTable must be set before
            // SetupShopList runs, since the roll reads both.
            var cache = DataManager.I.Cache;
            // キャラクター情報取得
            ChapterData = DataManager.I.MasterChapterTable
            .Get(cache.Game.CharacterID, cache.Game.Chapter);
            // ショップマスター取得
            ShopData = DataManager.I.MasterShopTable.Get(ChapterData.ShopID);
            // 価格設定
            ReloadPrice = ShopData.ReloadBasePrice;
            // Upgrade and delete prices start at the shop's base values, like the reload price;
            // each use adds the matching add-price, so costs reset only when the scene preloads
            // again.
            UpgradePrice = ShopData.UpgradeBasePrice;
            DeletePrice = ShopData.DeleteBasePrice;
            // レアリティ抽選テーブル取得
            RarityLotTable = DataManager.I.MasterShopRarityLotTable.Get(ShopData.RarityLotID);
            // ショップリストセットアップ
            SetupShopList();
            // リソース読み込み
            yield return StartCoroutine(LoadResource()); 
        }

        // 特定のリソース情報に依存する初期化処理や、リソース破棄と連動して死んでしまうコンポーネントの初期化処理.
        protected override void OnSetup()
        {
            // サブシーンを準備
            menuView.Setup();
            // Setup is separate from the Init calls in OnAwake; it runs after resources are
            // loaded.
            shopView.Setup();
            upgradeView.Setup();
            deleteView.Setup();
            // 入力管理の初期化
            input.Setup();
            // This callback only swaps the visible page. Example: with the shop page open,
            // choosing Exit gives a null page, so the money view closes, the shop page closes,
            // currentPageView becomes null and the cursor sound plays.
            input.OnSelectMenu(menu =>
            {   
                // 新たな画面を開く
                var pageView = GetPageView(menu);
                // ページを開いていない、かつ新しいページを開く場合は所持金表示を行う
                if(pageView != currentPageView)
                {
                    // The money view opens only when moving from no page to some page and closes
                    // only when the new page is null; moving between two pages leaves it open.
                    if(currentPageView == null && pageView != null)
                    {
                        moneyView.Open();
                    }
                    else if(pageView == null)
                    {
                        moneyView.Close();
                    }
                    // 前の画面を閉じる
                    if (currentPageView != null)
                    {
                        currentPageView.Close();
                        currentPageView = null;
                    }
                    // SEを再生
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CursorMove1));
                }
                
                // When the same page is chosen again, the block above is skipped, so no sound
                // plays and no Close happens, but Open and SetAsLastSibling still run;
                // SetAsLastSibling draws the page above its siblings.
                if (pageView != null)
                {
                    pageView.Open();
                    pageView.transform.SetAsLastSibling();
                }
                currentPageView = pageView;
            });
            // This callback acts on a confirmed menu choice, while the one above only changes the
            // shown page.
            input.OnSelectedMenu(menu =>
            {
                // SEを再生
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide2));
                // Shop, Upgrade and Delete share one pattern: during the tutorial the tutorial
                // advances and the input state is left to it; otherwise input moves into that
                // page's state. Either way the guide shows select-and-decide hints and the block
                // view closes so the page can be touched.
                switch (menu)
                {
                    case ShopMenuView.Menu.Shop:
                        // チュートリアル中ならチュートリアルを次に進める
                        if (tutorial.IsPlayingTutorial)
                        {
                            tutorial.NextStep();
                        }
                        else
                        {
                            input.ChangeState(ShopInputController.State.Shop);
                        }
                        guideView.ApplyParam(Db.MasterGuideFooterConst.ROW.SelectAndDecision);
                        pageBlockView.Close();
                        break;
                    case ShopMenuView.Menu.Upgrade:
                        // チュートリアル中ならチュートリアルを次に進める
                        if(tutorial.IsPlayingTutorial)
                        {
                            tutorial.NextStep();
                        }
                        else
                        {
                            input.ChangeState(ShopInputController.State.Upgrade);
                        }
                        guideView.ApplyParam(Db.MasterGuideFooterConst.ROW.SelectAndDecision);
                        pageBlockView.Close();
                        break;
                    case ShopMenuView.Menu.Delete:
                        // チュートリアル中ならチュートリアルを次に進める
                        if (tutorial.IsPlayingTutorial)
                        {
                            tutorial.NextStep();
                        }
                        else
                        {
                            input.ChangeState(ShopInputController.State.Delete);
                        }
                        guideView.ApplyParam(Db.MasterGuideFooterConst.ROW.SelectAndDecision);
                        pageBlockView.Close();
                        break;
                    // Exit disables input first, so nothing else reacts while the dialog is up;
                    // the dialog is placed at the menu's exit button.
                    case ShopMenuView.Menu.Exit:
                        // 操作を無効にする
                        input.ChangeState(ShopInputController.State.None);
                        // 確認ダイアログの表示
                        BalloonDoubleButtonDialog dialog = DialogManager.I.InstantiateShopExitDialog(menuView.ExitButtonTransform);
                        guideView.Close();
                        // Confirming closes the dialog with a null callback, so input stays in
                        // None while GameFlowManager.I.Exec moves the game on and the BGM fades
                        // out.
                        dialog.OnPositive(() =>
                        {
                            dialog.Close(null);
                            GameFlowManager.I.Exec();
                            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide2));
                            SoundManager.I.FadeOutBgm(1f);
                        });
                        // Cancelling restores the guide and menu selection only in the callback
                        // given to Close, so input stays off until that callback runs.
                        dialog.OnNegative(() =>
                        {
                            dialog.Close(() =>
                            {
                                guideView.Open();
                                input.ChangeState(ShopInputController.State.MenuSelect);
                            });
                            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.Cancel));
                        });
                        break;
                    default:
                        break;
                }
            });
            // Purchase flow. Sold-out products are ignored silently, with no sound or shake.
            input.OnBuyCard(product =>
            {
                // 購入不可のカードならスルー
                if (product.IsSoldOut)
                {
                    return;
                }
                // When the checker reports any error, the button shakes and a decide sound plays,
                // but no dialog opens and input is left as it was.
                var buyError = ShopErrorChecker.CheckBuyError(product);
                if (buyError != ShopErrorChecker.ErrorType.None)
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));
                    StartCoroutine(shopView.QuakeBuyButton());
                    return;
                }
                // The guide is hidden and input set to None before the dialog appears, so the page
                // cannot react while it waits for an answer.
                guideView.Close();
                input.ChangeState(ShopInputController.State.None);
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));
                var dialog = DialogManager.I.InstantiateShopBuyDialog(shopView.BuyButtonTransform);
                // BuyCard runs in the dialog's close callback. Its onFinish runs only after the
                // obtain event ends, and only then is input returned to Shop.
                dialog.OnPositive(() =>
                {
                    dialog.Close(() =>
                    {
                        BuyCard(product, () =>
                        {
                            UpdateUnitList();
                            guideView.Open();
                            input.ChangeState(ShopInputController.State.Shop);
                        });
                        
                    });
                    // The purchase sound plays at once on confirm, without waiting for the dialog
                    // to close.
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.BuyACard));
                });
                dialog.OnNegative(() =>
                {
                    dialog.Close(() =>
                    {
                        guideView.Open();
                        input.ChangeState(ShopInputController.State.Shop);
                    });
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.Cancel));
                });
            });
            // The error check uses the current ReloadPrice, which rises after each reroll.
            input.OnReload(() =>
            {
                var reloadError = ShopErrorChecker.CheckReloadError(ReloadPrice);
                if (reloadError != ShopErrorChecker.ErrorType.None)
                {
                    StartCoroutine(shopView.QuakeReloadButton());
                    return;
                }
                guideView.Close();
                input.ChangeState(ShopInputController.State.None);
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));
                var dialog = DialogManager.I.InstantiateShopReloadDialog(shopView.ReloadButtonTransform);
                // On confirm the guide reopens, but input stays None until ReloadShop's reload
                // animation calls back and sets Shop.
                dialog.OnPositive(() =>
                {
                    dialog.Close(() =>
                    {
                        guideView.Open();
                        ReloadShop();
                    });
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));
                });
                dialog.OnNegative(() =>
                {
                    dialog.Close(() =>
                    {
                        guideView.Open();
                        input.ChangeState(ShopInputController.State.Shop);
                    });
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.Cancel));
                });
            });

            // カード強化
            input.OnUpgradeCard(unit =>
            {
                // The upgrade check takes both the current price and the unit's level.
                var upgradeError = ShopErrorChecker.CheckUpgradeError(UpgradePrice,unit.Level);
                if (upgradeError != ShopErrorChecker.ErrorType.None)
                {
                    StartCoroutine(upgradeView.QuakeUpgradeButton());
                    return;
                }
                guideView.Close();
                input.ChangeState(ShopInputController.State.None);
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));
                var dialog = DialogManager.I.InstantiateShopUpgradeDialog(upgradeView.UpgradeButtonTransform);
                dialog.OnPositive(() =>
                {
                    dialog.Close(() =>
                    {
                        // PlayUpgradeEffect gets two callbacks: the first applies the upgrade and
                        // its cost, the second restores the guide and the Upgrade input state.
                        upgradeView.PlayUpgradeEffect(() =>
                        {
                            UpgradeUnit(unit);
                        }, () =>
                        {
                            guideView.Open();
                            input.ChangeState(ShopInputController.State.Upgrade);
                        });
                        SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.StrengthenCard));
                    });
                });
                dialog.OnNegative(() =>
                {
                    dialog.Close(() =>
                    {
                        guideView.Open();
                        input.ChangeState(ShopInputController.State.Upgrade);
                    });
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.Cancel));
                });
            });

            // Delete flow, the same pattern as upgrade but with DeletePrice and the delete view.
            input.OnDeleteCard(unit =>
            {
                var deleteError = ShopErrorChecker.CheckDeleteError(DeletePrice);
                if (deleteError != ShopErrorChecker.ErrorType.None)
                {
                    StartCoroutine(deleteView.QuakeDeleteButton());
                    return;
                }
                guideView.Close();
                input.ChangeState(ShopInputController.State.None);
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));
                var dialog = DialogManager.I.InstantiateShopDeleteDialog(deleteView.DeleteButtonTransform);
                dialog.OnPositive(() =>
                {
                    dialog.Close(() =>
                    {
                        // DeleteUnit passes its onFinish to the delete effect; the unit list,
                        // guide and Delete input state are refreshed only when that effect calls
                        // back.
                        DeleteUnit(unit, () =>
                        {
                            UpdateUnitList();
                            guideView.Open();
                            input.ChangeState(ShopInputController.State.Delete);
                        });
                    });
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.DeleteCard));
                });
                dialog.OnNegative(() =>
                {
                    dialog.Close(() =>
                    {
                        guideView.Open();
                        input.ChangeState(ShopInputController.State.Delete);
                    });
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.Cancel));
                });
            });

            // Leaving a page does not close it or clear currentPageView; it only returns the
            // cursor to the menu, reopens the block view and switches the guide back to up/down
            // hints.
            input.OnCancelPage(() =>
            {   
                // チュートリアル中でなければ操作状態を変化
                if(!tutorial.IsPlayingTutorial)
                {
                    input.ChangeState(ShopInputController.State.MenuSelect);
                }
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.Cancel));
                pageBlockView.Open();
                guideView.ApplyParam(Db.MasterGuideFooterConst.ROW.SelectUpDownAndDecision);
            });

            // The state before opening is captured first and restored in the dialog's callback, so
            // the player returns to the same page or menu state.
            input.OnOpenGameMenu(() =>
            {
                var prevState = input.InputState;
                guideView.Close();
                input.ChangeState(ShopInputController.State.None);
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));
                headerView.OpenGameMenuDialog(() =>
                {
                    guideView.Open();
                    input.ChangeState(prevState);
                });
            });

            // The restore step is stored in onResumeFromHeader instead of being passed as a
            // callback, so the saved state comes back only when that delegate is invoked on return
            // from the profile screen.
            input.OnOpenProfile(() =>
            {
                var prevState = input.InputState;
                input.ChangeState(ShopInputController.State.None);
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));
                onResumeFromHeader = () =>
                {
                    input.ChangeState(prevState);
                };
                headerView.OpenProfile(true);
            });

            // Same pattern as the profile button, but opens the battle deck screen.
            input.OnOpenDeck(() =>
            {
                var prevState = input.InputState;
                input.ChangeState(ShopInputController.State.None);
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));
                onResumeFromHeader = () =>
                {
                    input.ChangeState(prevState);
                };
                headerView.OpenDeck(true);
            });
        }

        // 実際の描画状態を更新する処理.
        public override void OnApply()
        {
            // Pushes cached game data and the current prices into every view; the product list
            // passed here is the one rolled in OnPreLoad.
            var cache = DataManager.I.Cache;
            // ヘッダー情報適用
            headerView.ApplyParam((cache.Game, cache.System.GetCharacterStatusCacheData(cache.Game.CharacterID)));
            // 所持金
            moneyView.ApplyParam(cache.Game.Money);
            // 商品リスト適用
            shopView.ApplyParam((ProductList, ReloadPrice, cache.Game.Money));
            // カード強化適用
            upgradeView.ApplyParam((cache.Game, UpgradePrice));
            // カード削除適用
            deleteView.ApplyParam((cache.Game, DeletePrice));
            // ガイドフッター
            guideView.ApplyParam(Db.MasterGuideFooterConst.ROW.SelectUpDownAndDecision);
            // The guide is shown here with up/down hints because the cursor starts on the menu.
            guideView.Open();
        }

        // 表示更新開始.
        protected override void OnInit()
        {
            // The shop page is the page shown first, so the first menu move to another page closes
            // it and the money view stays open.
            headerView.Open();
            moneyView.Open();
            shopView.Open();
            // Recording shopView as the current page lets the menu callback close it correctly on
            // the first change.
            currentPageView = shopView;
            currentPageView.transform.SetAsLastSibling();
        }

        // フレーム更新が始まった直後の処理.
        public override void OnStart()
        {
            // The input state is set only after the menu's open callback. If the tutorial is not
            // finished, the header becomes interactable and MenuSelect is set only when the
            // tutorial reports it has finished; otherwise MenuSelect and the shop voice follow at
            // once.
            menuView.Open(() =>
            {
                if(!tutorial.IsFinished)
                {
                    tutorial.OnFinish(() =>
                    {
                        headerView.Interactable = true;
                        input.ChangeState(ShopInputController.State.MenuSelect);
                        SoundManager.I.PlaySystemVoice(DataManager.I.Cache.Game.CharacterID
                            ,VoiceManager.I.GetPlayingCharacterShopVoiceRID());
                    });
                    tutorial.StartTutorial();
                }
                else
                {
                    input.ChangeState(ShopInputController.State.MenuSelect);
                    SoundManager.I.PlaySystemVoice(DataManager.I.Cache.Game.CharacterID
                        , VoiceManager.I.GetPlayingCharacterShopVoiceRID());
                }
                
            });
            // The shop BGM starts as soon as OnStart runs, without waiting for the menu to finish
            // opening.
            SoundManager.I.PlayBgm(DataManager.I.MasterSoundSceneBgm.Get(Db.MasterSoundSceneBgmConst.ROW.ShopBgmRID), false, true);
        }

        // シーンの終了（画面遷移開始等）
        public override void OnFinish()
        {
            // Leaving the shop selects the single-color transition for the next scene change.
            SceneManager.I.Get<TransitionScene>().ChangeTransition(TransitionScene.TransitionType.SingleColor);
        }

        // 操作切り替わり
        public override void OnChangeInputInterface()
        {
            // Forwards an input-interface change to the views that show button hints.
            headerView.OnChangeInputInterface();
            guideView.OnChangeInputInterface();
            shopView.OnChangeInputInterface();
            upgradeView.OnChangeInputInterface();
            deleteView.OnChangeInputInterface();
        }

        // ショップ画面の取得
        private IShopPageView GetPageView(ShopMenuView.Menu menu)
        {
            // Maps a menu entry to its page; Exit and any other value give null, which the menu
            // callback treats as no page open.
            switch (menu)
            {
                case ShopMenuView.Menu.Shop:
                    return shopView;
                case ShopMenuView.Menu.Upgrade:
                    return upgradeView;
                case ShopMenuView.Menu.Delete:
                    return deleteView;
                default:
                    // どれでもない場合は無し返し
                    return null;
            }
        }

        // リソース読み込み
        IEnumerator LoadResource()
        {
            // Reloads ChapterData from the cache the same way OnPreLoad does, then queues card
            // images for every unit in the deck.
            var cache = DataManager.I.Cache;
            ChapterData = DataManager.I.MasterChapterTable
                .Get(cache.Game.CharacterID, cache.Game.Chapter);
            // 先に手持ちユニットの画像を読み込む
            foreach(var data in DataManager.I.Cache.Game.BattleDeck.UnitList)
            {
                // リソース取得
                var resource = DataManager.I.MasterUnitResource.Get(data.ID);
                // Loading is queued per unit; the while loop at the end waits for all of it.
                AssetLoader.I.LoadAsset(resource.CardImageRID);
            }
            //ショップ画像読み込み
            foreach (var data in DataManager.I.MasterShopUnitTable.Get(ShopData.CommonUnitTableID))
            {
                // リソース取得
                var resource = DataManager.I.MasterUnitResource.Get(data.UnitID);
                // Images are queued for every unit in all four rarity tables, not only unlocked or
                // rolled ones, so any later reroll can show its cards without a new load.
                AssetLoader.I.LoadAsset(resource.CardImageRID);
            }

            // Rare table images.
            foreach (var data in DataManager.I.MasterShopUnitTable.Get(ShopData.RareUnitTableID))
            {
                // リソース取得
                var resource = DataManager.I.MasterUnitResource.Get(data.UnitID);
                AssetLoader.I.LoadAsset(resource.CardImageRID);
            }

            // Mystic table images.
            foreach (var data in DataManager.I.MasterShopUnitTable.Get(ShopData.MysticUnitTableID))
            {
                // リソース取得
                var resource = DataManager.I.MasterUnitResource.Get(data.UnitID);
                AssetLoader.I.LoadAsset(resource.CardImageRID);
            }

            // Legend table images.
            foreach (var data in DataManager.I.MasterShopUnitTable.Get(ShopData.LegendUnitTableID))
            {
                // リソース取得
                var resource = DataManager.I.MasterUnitResource.Get(data.UnitID);
                AssetLoader.I.LoadAsset(resource.CardImageRID);
            }
            //音声読み込み
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSceneBgm.Get(Db.MasterSoundSceneBgmConst.ROW.ShopBgmRID));
            // The character's shop and quit voices are queued along with the BGM and every sound
            // effect the scene plays.
            AssetLoader.I.LoadAsset(VoiceManager.I.GetPlayingCharacterShopVoiceRID());
            AssetLoader.I.LoadAsset(VoiceManager.I.GetPlayingCharacterQuitVoiceRID());
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide2));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CursorMove1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.Cancel));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.BuyACard));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CursorMoveOnCard2));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.StrengthenCard));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.DeleteCard));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.GetCard));
            // 読み込み完了まで待つ
            while (AssetLoader.I.IsLoading)
            {
                // Polls the loader once per frame until nothing is loading, so OnPreLoad ends only
                // when all queued assets are ready.
                yield return null;
            }
        }

        // ショップ商品のセットアップ
        void SetupShopList()
        {
            // Rolls ShopData.CardNum products into ProductList; it needs ShopData and
            // RarityLotTable set first.
            var cache = DataManager.I.Cache;
            ProductList.Clear();
            // 1回目の商品だけはランダムで割引品を表示させる
            int discountIndex = -1;
            // Only the first list of a scene gets a discount, since ReloadShop increments
            // shopReloadCount before calling this. Range's int maximum is exclusive, so the index
            // is 0 to CardNum-1.
            if(shopReloadCount <= 0)
            {
                discountIndex = UnityEngine.Random.Range(0, ShopData.CardNum);
            }
            // 商品リストを抽選して作成
            for(int i = 0; i < ShopData.CardNum;i++)
            {
                // 商品抽選
                var productTable = LotUnit(LotRarity());
                // ユニットデータを取得
                var unitMaster = DataManager.I.MasterUnit.Get(productTable.UnitID);
                // 割引の確認
                var isDiscount = i == discountIndex;
                // Example: a unit priced 75 at the discount index becomes 37.5, and the int cast
                // gives 37.
                float price = unitMaster.Price;
                if(isDiscount)
                {
                    // 割引品なら半額
                    price *= 0.5f;
                }
                
                // Each product is built with the player's rank, the final price and the discount
                // flag.
                ProductList.Add(new ShopProductData(productTable, cache.System.PlayerRank, (int)price,isDiscount));
            }
            // リストを整理
            ProductList = ProductList.OrderByDescending(x => x.UnitData.Rarity).ToList();
        }

        #region ショップ商品抽選

        // レアリティ抽選
        Data.MasterUnit.Rarity LotRarity()
        {
            // Weighted pick over the four rates. Example: rates 60, 25, 10 and 5 give a total of
            // 100; a roll of 70 goes to 10 after Common, then to -15 after Rare, so Rare is
            // returned.
            int totalRate = RarityLotTable.CommonRate + RarityLotTable.RareRate +
                RarityLotTable.MysticRate + RarityLotTable.LegendRate;
            // ランダムで値を取得
            int lot = UnityEngine.Random.Range(0, totalRate);
            // 抽選
            // とりあえずコモン
            lot -= RarityLotTable.CommonRate;
            // When every rate is zero, Range(0, 0) returns 0, no subtraction goes negative, and
            // Legend is returned.
            if (lot < 0)
            {
                return Data.MasterUnit.Rarity.Common;
            }
            // レア以下
            lot -= RarityLotTable.RareRate;
            if (lot < 0)
            {
                return Data.MasterUnit.Rarity.Rare;
            }
            // ミスティック以下
            lot -= RarityLotTable.MysticRate;
            if(lot < 0)
            {
                return Data.MasterUnit.Rarity.Mystick;
            }
            // とりあえずでレジェンド
            return Data.MasterUnit.Rarity.Legend;
        }

        // ユニット抽選
        Data.MasterShopUnitTable.Data LotUnit(Data.MasterUnit.Rarity rarity)
        {
            // An unmatched rarity leaves tableId at 0, which is then looked up like any other id.
            int tableId = 0;
            switch (rarity)
            {
                case Data.MasterUnit.Rarity.Common:
                    // コモン
                    tableId = ShopData.CommonUnitTableID;
                    break;
                case Data.MasterUnit.Rarity.Rare:
                    // レア
                    tableId = ShopData.RareUnitTableID;
                    break;
                case Data.MasterUnit.Rarity.Mystick:
                    // ミスティック
                    tableId = ShopData.MysticUnitTableID;
                    break;
                case Data.MasterUnit.Rarity.Legend:
                    // レジェンド
                    tableId = ShopData.LegendUnitTableID;
                    break;
            }
            // Only units unlocked for the current character are kept. If none are, Range(0, 0)
            // returns 0 and applyList[0] throws, so each rarity table needs at least one unlocked
            // unit.
            var cache = DataManager.I.Cache;
            // テーブル取得
            var table = DataManager.I.MasterShopUnitTable.Get(tableId);
            // プレイヤーランクで解放されていないデータは抽選から外す
            var applyList = new List<Data.MasterShopUnitTable.Data>();
            foreach (var data in table)
            {
                // 解放されているユニットだけ選出
                if (cache.System.IsUnlockUnit(data.UnitID,cache.Game.CharacterID))
                {
                    applyList.Add(data);
                }
            }
            // 重み付けはなし
            var rand = UnityEngine.Random.Range(0, applyList.Count);
            // Every unlocked unit in the table is equally likely.
            return applyList[rand];
        }

        #endregion

        #region ボタンアクション

        // カードを購入
        void BuyCard(ShopProductData data,System.Action onFinish)
        {
            // The unit is added before the event is set up, so the deck count passed to the event
            // already includes the new card.
            var cache = DataManager.I.Cache;
            // 購入演出
            cache.Game.AddUnit(data.UnitData.ID,data.UnitData.Level);
            // The event starts from the selected card's position.
            unitObtainEvent.Setup(shopView.SelectCardTransform.position, cache.Game.BattleDeck.UnitList.Count);
            // PlayEvent runs to its first yield in this call, and the money, sold-out and display
            // steps below run in the same frame; only onFinish waits for the event to end.
            StartCoroutine(PlayEvent(unitObtainEvent,onFinish));

            // お金を減らす
            SubMoney(data.Price);
            // 商品を売り切り状態に
            data.SoldOut();
            // Records the purchase on the cached result.
            DataManager.I.Cache.Game.Result.AddCardObtainChanceCount();
            // お金を減らしたので表示中の金額を更新
            UpdateMoney();
        }

        // ショップをリロード
        void ReloadShop()
        {
            // The count is raised before SetupShopList so rerolled lists never get a discount. The
            // charge uses the current price, which then rises; with a base of 50 and an add of 10,
            // the first reroll costs 50 and the second 60.
            var cache = DataManager.I.Cache;
            // リロードをカウントアップ
            ++shopReloadCount;
            // 商品をセットアップ
            SetupShopList();
            // お金を減らす
            SubMoney(ReloadPrice);
            // リロード演出再生
            StartCoroutine(shopView.ProcReload(ProductList, cache.Game.Money,() =>
            {
                // Input returns to Shop only when the reload animation calls back; it receives the
                // new list and the money left after the charge.
                input.ChangeState(ShopInputController.State.Shop);
            }));
            // お金を減らしたので表示中の金額を更新
            UpdateMoney();
            // 次回の価格を少し増やしておく
            ReloadPrice += ShopData.ReloadAddPrice;
            // UpdateMoney ran before the increase and showed the old price, so the new reroll
            // price is pushed to the view here.
            shopView.ApplyReloadPrice(ReloadPrice);
        }

        // ユニットを強化
        void UpgradeUnit(UnitData unit)
        {
            // お金を減らす
            SubMoney(UpgradePrice);
            // The price rises before UpdateMoney runs, so the view shows the cost of the next
            // upgrade.
            UpgradePrice += ShopData.UpgradeAddPrice;

            // Upgrade changes the unit in place, and UpdateUnitList then redraws the header,
            // upgrade and delete lists.
            unit.Upgrade();
            UpdateUnitList();
            UpdateMoney();
        }

        // ユニットを削除
        void DeleteUnit(UnitData unit,System.Action onFinish)
        {
            // お金を減らす
            SubMoney(DeletePrice);
            // Raised before UpdateMoney, as with the upgrade price.
            DeletePrice += ShopData.DeleteAddPrice;
            // The delete effect starts before the unit is removed from the deck, and its onFinish
            // is the caller's callback.
            deleteView.PlayDeleteEffect(unit, onFinish);
            // Removes the unit from the cached deck; the lists are redrawn only in the caller's
            // onFinish.
            DataManager.I.Cache.Game.BattleDeck.DeleteUnit(unit);
            UpdateMoney();
        }
        #endregion

        #region UI更新
        // お金を減らす
        void SubMoney(int money)
        {
            var cache = DataManager.I.Cache;
            // Only the cached money changes here; callers run UpdateMoney to redraw.
            cache.Game.SubMoney(money);
        }
        // 金額全体の見た目更新
        void UpdateMoney()
        {
            // Pushes the current money and all three current prices to every view that shows a
            // price or the money.
            var cache = DataManager.I.Cache;
            // ショップを更新
            shopView.ApplyMoney(cache.Game.Money);
            // 所持金表示を更新
            moneyView.ApplyParam(cache.Game.Money);
            // カード強化
            upgradeView.ApplyPrice(UpgradePrice, cache.Game.Money);
            // カード削除
            deleteView.ApplyPrice(DeletePrice, cache.Game.Money);
            // リロード金額変更
            shopView.ApplyReloadPrice(ReloadPrice);
        }

        // ユニットリスト更新
        void UpdateUnitList()
        {
            // Redraws the header and the upgrade and delete unit lists from the cached game data.
            var cache = DataManager.I.Cache;
            // ヘッダー情報適用
            headerView.ApplyParam((cache.Game, cache.System.GetCharacterStatusCacheData(cache.Game.CharacterID)));
            // カード強化
            upgradeView.ApplyUnitList(cache.Game);
            // カード削除
            deleteView.ApplyUnitList(cache.Game);
        }
        #endregion

        #region コルーチン
        // 演出の再生を待つ
        IEnumerator PlayEvent(IEvent eventAnime,System.Action onFinish)
        {
            // The event's root object is active only while it plays; IsPlaying is checked once per
            // frame, and onFinish, if given, runs after the object is hidden again.
            eventAnime.RootObject.SetActive(true);
            eventAnime.Play();
            while (eventAnime.IsPlaying)
            {
                yield return null;
            }
            eventAnime.RootObject.SetActive(false);
            onFinish?.Invoke();
        }
        #endregion
    }
}
