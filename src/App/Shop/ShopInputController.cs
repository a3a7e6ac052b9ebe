/*
 * Routes shop-scene input to handlers registered from outside. Setup forwards clicks from the
 * header, menu, shop, upgrade and delete views into the action fields, while Update polls
 * InputManager each frame and dispatches button presses according to the current State. Both paths
 * call the same fields, so one handler serves a click and the matching key press. ChangeState
 * switches the per-frame dispatch and toggles the touch-blocking objects. The tutorial uses the
 * PlayTutorial methods to fire handlers as if the player had pressed a key.
 */
namespace Project.App.Shop
{
    using System;
    using UnityEngine;
    using UnityEngine.Assertions;
    using Project.Data;
    using Project.Db;
    using Project.Common;
    using Project.Scene;
    using Project.UI;

    /// <summary>入力操作コントローラーの管理クラス</summary>
    public sealed class ShopInputController : MonoBehaviour
    {
        /// <summary>入力操作の状態</summary>
        public enum State
        {
            /// <summary>なし</summary>
            None,
            /// <summary>メニュー選択</summary>
            MenuSelect,
            /// <summary>ショップ</summary>
            Shop,    
            /// <summary>アップグレード</summary>
            Upgrade,    
            /// <summary>削除</summary>
            Delete,     
        }

        [SerializeField] private ShopScene scene;
        /// <summary>
        /// touchBlock is shown only in the None state; menuTouchBlock is shown in every state
        /// except MenuSelect (see ChangeState).
        /// </summary>
        [SerializeField] private GameObject touchBlock;
        [SerializeField] private GameObject menuTouchBlock;

        /// <summary>
        /// Starts as None, so Update ignores all keys until ChangeState is called.
        /// </summary>
        private State state = State.None;
        public State InputState => state;

        /// <summary>
        /// Each field holds a single delegate; the matching On... setter replaces it. Calls made
        /// with ?.Invoke do nothing while the field is null.
        /// </summary>
        private Action<ShopMenuView.Menu> onSelectMenu;
        private Action<ShopMenuView.Menu> onSelectedMenu;
        private Action<ShopProductData> onBuyCard;
        private Action onReload;
        private Action<UnitData> onUpgradeCard;
        private Action<UnitData> onDeleteCard;
        private Action onCancelPage;
        private Action onOpenGameMenu;
        private Action onOpenProfile;
        private Action onOpenDeck;

        /// <summary>
        /// 初期化
        /// </summary>
        public void Setup()
        {
            // The lambdas read the fields when the event fires, not when Setup runs, so handlers
            // registered after Setup are still used.
            scene.HeaderView.OnClickMenuButton(() => { onOpenGameMenu?.Invoke(); });
            scene.HeaderView.OnClickProfileButton(() => { onOpenProfile?.Invoke(); });
            scene.HeaderView.OnClickDeckButton(() => { onOpenDeck?.Invoke(); });

            scene.MenuView.OnSelectMenu((ShopMenuView.Menu menu) => { onSelectMenu?.Invoke(menu); });
            scene.MenuView.OnSelectedMenu((ShopMenuView.Menu menu) => { onSelectedMenu?.Invoke(menu); });

            scene.ShopView.OnClickCard((ShopProductData product) => { onBuyCard?.Invoke(product); });
            scene.ShopView.OnClickReload(() => { onReload?.Invoke(); });
            // The confirm buttons pass the view's current selection, the same value Enter sends,
            // so a card click, a confirm button and Enter all reach one handler.
            scene.ShopView.OnClickBuy(() => { onBuyCard?.Invoke(scene.ShopView.SelectProduct); });
            scene.ShopView.OnClickBackButton(() => { onCancelPage?.Invoke(); });

            // Card clicks in the upgrade and delete views pass the card's UnitData rather than the
            // card itself.
            scene.UpgradeView.OnClickCard((SimpleUnitCard card) => { onUpgradeCard?.Invoke(card.UnitData); });
            scene.UpgradeView.OnClickUpgrade(() => { onUpgradeCard?.Invoke(scene.UpgradeView.SelectUnit); });
            scene.UpgradeView.OnClickBackButton(() => { onCancelPage?.Invoke(); });

            scene.DeleteView.OnClickCard((SimpleUnitCard card) => { onDeleteCard?.Invoke(card.UnitData); });
            scene.DeleteView.OnClickDelete(() => { onDeleteCard?.Invoke(scene.DeleteView.SelectUnit); });
            scene.DeleteView.OnClickBackButton(() => { onCancelPage?.Invoke(); });
        }

        /// <summary>
        /// Runs once per frame; only the branch for the current State runs, and None ignores input.
        /// </summary>
        private void Update()
        {
            switch (state)
            {
                case State.MenuSelect:
                    UpdateMenuSelectState();
                    break;
                case State.Shop:
                    UpdateShopState();
                    break;
                case State.Upgrade:
                    UpdateUpgradeState();
                    break;
                case State.Delete:
                    UpdateDeleteState();
                    break;
                case State.None:
                default:
                    break;
            }
        }

        /// <summary>
        /// Each key is checked in turn and the method returns after the first hit, so at most one
        /// action fires per frame; e.g. Enter and Cancel pressed together only selects the menu.
        /// </summary>
        private void UpdateMenuSelectState()
        {
            if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                onSelectedMenu.Invoke(scene.MenuView.CurrentSelectMenu);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.Cancel))
            {
                // Cancel only moves the cursor to Exit; if Exit is already selected nothing
                // happens, so leaving still needs Enter.
                if(scene.MenuView.CurrentSelectMenu != ShopMenuView.Menu.Exit)
                {
                    scene.MenuView.SelectExit();
                }
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.BattleDeck))
            {
                onOpenDeck?.Invoke();
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.Profile))
            {
                onOpenProfile?.Invoke();
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.CursorUp))
            {
                // true moves the cursor up, false moves it down.
                scene.MenuView.MoveCursor(true);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.CursorDown))
            {
                scene.MenuView.MoveCursor(false);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.Pause))
            {
                onOpenGameMenu?.Invoke();
                return;
            }
        }

        /// <summary>
        /// Shop page: Enter buys the selected product, Cancel leaves through onCancelPage,
        /// ShopReload asks for a reload, and the cursor moves on both axes. Same first-hit priority
        /// as the menu state.
        /// </summary>
        private void UpdateShopState()
        {
            if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                onBuyCard?.Invoke(scene.ShopView.SelectProduct);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.Cancel))
            {
                onCancelPage?.Invoke();
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.ShopReload))
            {
                onReload?.Invoke();
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.BattleDeck))
            {
                onOpenDeck?.Invoke();
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.Profile))
            {
                onOpenProfile?.Invoke();
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.CursorUp))
            {
                scene.ShopView.MoveVerticalCursor(true);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.CursorDown))
            {
                scene.ShopView.MoveVerticalCursor(false);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft))
            {
                // Left passes true and right passes false to MoveHorizontalCursor, matching
                // up/down for the vertical cursor.
                scene.ShopView.MoveHorizontalCursor(true);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight))
            {
                scene.ShopView.MoveHorizontalCursor(false);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.Pause))
            {
                onOpenGameMenu?.Invoke();
                return;
            }
        }

        /// <summary>
        /// Same key layout as the shop page, but Enter upgrades the selected unit and Xbox_X
        /// changes the sort order in place of reload.
        /// </summary>
        private void UpdateUpgradeState()
        {
            if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                onUpgradeCard?.Invoke(scene.UpgradeView.SelectUnit);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.Cancel))
            {
                onCancelPage?.Invoke();
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_X))
            {
                scene.UpgradeView.ChangeSort();
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.BattleDeck))
            {
                onOpenDeck?.Invoke();
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.Profile))
            {
                onOpenProfile?.Invoke();
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.CursorUp))
            {
                scene.UpgradeView.MoveVerticalCursor(true);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.CursorDown))
            {
                scene.UpgradeView.MoveVerticalCursor(false);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft))
            {
                scene.UpgradeView.MoveHorizontalCursor(true);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight))
            {
                scene.UpgradeView.MoveHorizontalCursor(false);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.Pause))
            {
                onOpenGameMenu?.Invoke();
                return;
            }
        }

        /// <summary>
        /// Same key layout as the upgrade page, acting on DeleteView and the delete handler.
        /// </summary>
        private void UpdateDeleteState()
        {
            if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
            {
                onDeleteCard?.Invoke(scene.DeleteView.SelectUnit);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.Cancel))
            {
                onCancelPage?.Invoke();
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.Xbox_X))
            {
                scene.DeleteView.ChangeSort();
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.BattleDeck))
            {
                onOpenDeck?.Invoke();
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.Profile))
            {
                onOpenProfile?.Invoke();
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.CursorUp))
            {
                scene.DeleteView.MoveVerticalCursor(true);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.CursorDown))
            {
                scene.DeleteView.MoveVerticalCursor(false);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.CursorLeft))
            {
                scene.DeleteView.MoveHorizontalCursor(true);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.CursorRight))
            {
                scene.DeleteView.MoveHorizontalCursor(false);
                return;
            }

            if (InputManager.I.GetButtonDown(InputManager.Key.Pause))
            {
                onOpenGameMenu?.Invoke();
                return;
            }
        }

        /// <summary>
        /// The parameter shadows the field, hence this.state. E.g. ChangeState(Shop) turns
        /// touchBlock off and menuTouchBlock on, while ChangeState(None) turns both on.
        /// </summary>
        public void ChangeState(State state)
        {
            this.state = state;
            touchBlock.SetActive(state == State.None);
            menuTouchBlock.SetActive(state != State.MenuSelect);
        }

        /// <summary>
        /// Fires the selected-menu handler for whatever entry the cursor is on, as if Enter were
        /// pressed in the menu state.
        /// </summary>
        public void PlayTutorialOnSelectedMenu()
        {
            onSelectedMenu.Invoke(scene.MenuView.CurrentSelectMenu);
        }

        /// <summary>
        /// Fires the page-cancel handler as if Cancel were pressed on a page.
        /// </summary>
        public void PlayTutorialOnCancelPage()
        {
            onCancelPage?.Invoke();
        }

        /// <summary>
        /// Each setter keeps only the latest action; registering twice replaces the first.
        /// </summary>
        public void OnSelectMenu(Action<ShopMenuView.Menu> action) => onSelectMenu = action;
        public void OnSelectedMenu(Action<ShopMenuView.Menu> action) => onSelectedMenu = action;
        public void OnBuyCard(Action<ShopProductData> action) => onBuyCard = action;
        public void OnReload(Action action) => onReload = action;
        public void OnUpgradeCard(Action<UnitData> action) => onUpgradeCard = action;
        public void OnDeleteCard(Action<UnitData> action) => onDeleteCard = action;
        public void OnCancelPage(Action action) => onCancelPage = action;
        public void OnOpenGameMenu(Action action) => onOpenGameMenu = action;
        public void OnOpenProfile(Action action) => onOpenProfile = action;
        public void OnOpenDeck(Action action) => onOpenDeck = action;
    }
}
