/*
 * Routes camp-screen input to caller-supplied handlers from two sources: UI clicks wired once in
 * Setup, and key presses polled each frame in Update according to the current State. Callers
 * register handlers with the On* setters, call Setup to hook the scene's header, main, upgrade and
 * delete views, and then use ChangeState to pick which key set is active. In State.None no keys
 * are polled and the touchBlock object is active; every other state deactivates it. Every handler
 * is invoked with ?., so an input whose handler was never registered does nothing.
 */
using System;
using Framework;
using Project.Common;
using Project.Scene;
using Project.UI;
using UnityEngine;

namespace Project.App.Camp
{
    /// <summary>
    /// 城の入力
    /// </summary>
    public sealed class CampInputController : MonoBehaviour
    {
        /// <summary>
        /// 状態
        /// </summary>
        public enum State
        {
            /// <summary>
            /// なしの状態
            /// </summary>
            None,
            
            /// <summary>
            /// カード選択before
            /// </summary>
            CardSelectBefore,
            
            /// <summary>
            /// カード選択after
            /// </summary>
            CardSelectAfter,
            
            /// <summary>
            /// カード強化
            /// </summary>
            Upgrade,
            
            /// <summary>
            /// 削除
            /// </summary>
            Delete,
        }
        
        /// <summary>
        /// 入力シーン
        /// </summary>
        [SerializeField]
        CampScene scene;

        /// <summary>
        /// タッチブロック
        /// </summary>
        [SerializeField]
        GameObject touchBlock;

        /// <summary>
        /// 状態
        /// </summary>
        State state = State.None;

        /// <summary>
        /// カード決定イベント
        /// </summary>
        Action<CampMainView.CardType> onDecidedCard;
        
        /// <summary>
        /// カード決定イベント
        /// </summary>
        Action<CampMainView.CardType> onUseCard;
        
        /// <summary>
        /// カードキャンセルイベント
        /// </summary>
        Action onCancelCard;
        
        /// <summary>
        /// 強化イベント
        /// </summary>
        Action<Data.UnitData> onUpgradeCard;
        
        /// <summary>
        /// 擬似削除イベント
        /// </summary>
        Action<Data.UnitData> onDeleteCard;

        /// <summary>
        /// プロフィール開くイベント
        /// </summary>
        Action onOpenProfile;

        /// <summary>
        /// バトルデッキ開くイベント
        /// </summary>
        Action onOpenBattleDeck;
        
        /// <summary>
        /// ゲームメニューを開くイベント
        /// </summary>
        Action onOpenGameMenu;

        /// <summary>
        /// 入力状態の取得プロパティ
        /// </summary>
        public State InputState => state;
        
        /// <summary>
        /// セットアップ
        /// </summary>
        public void Setup()
        {
	        // Each lambda reads the handler field when the click happens rather than capturing the
	        // delegate now, so On* setters called after Setup still take effect.
	        scene.HeaderView.OnClickMenuButton(() =>
	        {
		        onOpenGameMenu?.Invoke();
	        });
	        
	        scene.HeaderView.OnClickProfileButton(() =>
	        {
		        onOpenProfile?.Invoke();
	        });
	        
	        scene.HeaderView.OnClickDeckButton(() =>
	        {
		        onOpenBattleDeck?.Invoke();
	        });
	        
	        scene.MainView.OnDecidedCard((card) =>
	        {
		        onDecidedCard?.Invoke(card);
	        });
	        
	        // The OK click passes whatever MainView.SelectCard holds at the moment of the click,
	        // the same value the Enter key passes in CardSelectAfter.
	        scene.MainView.OnClickOk(() =>
	        {
		        onUseCard?.Invoke(scene.MainView.SelectCard);
	        });
	        
	        // A card click and the upgrade button both reach onUpgradeCard: the card click passes
	        // that card's UnitData, the button passes UpgradeView.SelectUnit, and the handler
	        // cannot tell which one fired.
	        scene.UpgradeView.OnClickCard((card) =>
	        {
		        onUpgradeCard?.Invoke(card.UnitData);
	        });
	        
	        scene.UpgradeView.OnClickUpgrade(() =>
	        {
		        onUpgradeCard?.Invoke(scene.UpgradeView.SelectUnit);
	        });
	        
	        // Same pairing as the upgrade view: a card click passes its own UnitData and the
	        // delete button passes DeleteView.SelectUnit, both through onDeleteCard.
	        scene.DeleteView.OnClickCard((card) =>
	        {
		        onDeleteCard?.Invoke(card.UnitData);
	        });
	        
	        scene.DeleteView.OnClickDelete(() =>
	        {
		        onDeleteCard?.Invoke(scene.DeleteView.SelectUnit);
	        });
        }

        /// <summary>
        /// Update
        /// </summary>
        void Update()
        {
	        // Only one state's poll runs per frame; State.None matches no case, so key input is
	        // ignored while clicks wired in Setup still arrive.
	        switch (state)
	        {
		        case State.CardSelectBefore:
			        UpdateCardSelectBeforeState();
			        break;
		        
		        case State.CardSelectAfter:
			        UpdateCardSelectAfterState();
			        break;
		        
		        case State.Upgrade:
			        UpdateUpgradeState();
			        break;
		        
		        case State.Delete:
			        UpdateDeleteState();
			        break;
	        }
        }

        /// <summary>
        /// カード選択before状態
        /// </summary>
        void UpdateCardSelectBeforeState()
        {
	        var input = InputManager.I;

	        // The else-if chain acts on at most one key per frame, and earlier keys win: if
	        // CursorLeft and Enter go down in the same frame, the cursor moves and no card is
	        // decided.
	        if (input.GetButtonDown(InputManager.Key.CursorLeft))
	        {
		        scene.MainView.MoveLeftCursor();
	        }
	        else if (input.GetButtonDown(InputManager.Key.CursorRight))
	        {
		        scene.MainView.MoveRightCursor();
	        }
	        else if (input.GetButtonDown(InputManager.Key.Enter))
	        {
		        // Enter fires the same onDecidedCard handler as MainView's decide callback, so
		        // keyboard and click selection reach the caller identically.
		        onDecidedCard?.Invoke(scene.MainView.SelectCard);
	        }
	        else if (input.GetButtonDown(InputManager.Key.Profile))
	        {
		        onOpenProfile?.Invoke();
	        }
	        else if (input.GetButtonDown(InputManager.Key.BattleDeck))
	        {
		        onOpenBattleDeck?.Invoke();
	        }
	        else if (input.GetButtonDown(InputManager.Key.Pause))
	        {
		        onOpenGameMenu?.Invoke();
	        }
        }
        
        /// <summary>
        /// カード選択after状態
        /// </summary>
        void UpdateCardSelectAfterState()
        {
	        var input = InputManager.I;
	        
	        // Cursor keys are not polled here, so the chosen card cannot move. This controller
	        // never changes its own state; leaving CardSelectAfter takes a ChangeState call from
	        // outside.
	        if (input.GetButtonDown(InputManager.Key.Enter))
	        {
		        onUseCard?.Invoke(scene.MainView.SelectCard);
	        }
	        else if (input.GetButtonDown(InputManager.Key.Cancel))
	        {
		        onCancelCard?.Invoke();
	        }
	        else if (input.GetButtonDown(InputManager.Key.Profile))
	        {
		        onOpenProfile?.Invoke();
	        }
	        else if (input.GetButtonDown(InputManager.Key.BattleDeck))
	        {
		        onOpenBattleDeck?.Invoke();
	        }
	        else if (input.GetButtonDown(InputManager.Key.Pause))
	        {
		        onOpenGameMenu?.Invoke();
	        }
        }
        
        /// <summary>
        /// 強化状態
        /// </summary>
        void UpdateUpgradeState()
        {
	        var input = InputManager.I;
	        
	        // Upgrade and Delete share one layout: Enter acts on the view's SelectUnit, Xbox_X
	        // calls ChangeSort, and the cursor keys move the view's cursor.
	        if (input.GetButtonDown(InputManager.Key.Enter))
	        {
		        onUpgradeCard?.Invoke(scene.UpgradeView.SelectUnit);
	        }
	        else if (input.GetButtonDown(InputManager.Key.Xbox_X))
	        {
		        scene.UpgradeView.ChangeSort();
	        }
	        else if (input.GetButtonDown(InputManager.Key.Profile))
	        {
		        onOpenProfile?.Invoke();
	        }
	        else if (input.GetButtonDown(InputManager.Key.BattleDeck))
	        {
		        onOpenBattleDeck?.Invoke();
	        }
	        else if (input.GetButtonDown(InputManager.Key.Pause))
	        {
		        onOpenGameMenu?.Invoke();
	        }
	        else if (input.GetButtonDown(InputManager.Key.CursorUp))
	        {
		        // The flag is true for up and false for down; the horizontal calls below use true
		        // for left and false for right.
		        scene.UpgradeView.MoveVerticalCursor(true);
	        }
	        else if (input.GetButtonDown(InputManager.Key.CursorDown))
	        {
		        scene.UpgradeView.MoveVerticalCursor(false);
	        }
	        else if (input.GetButtonDown(InputManager.Key.CursorLeft))
	        {
		        scene.UpgradeView.MoveHorizontalCursor(true);
	        }
	        else if (input.GetButtonDown(InputManager.Key.CursorRight))
	        {
		        scene.UpgradeView.MoveHorizontalCursor(false);
	        }
        }
        
        /// <summary>
        /// 削除状態
        /// </summary>
        void UpdateDeleteState()
        {
	        var input = InputManager.I;
	        
	        // Mirrors the upgrade layout key for key, with DeleteView and onDeleteCard in place of
	        // UpgradeView and onUpgradeCard.
	        if (input.GetButtonDown(InputManager.Key.Enter))
	        {
		        onDeleteCard?.Invoke(scene.DeleteView.SelectUnit);
	        }
	        else if (input.GetButtonDown(InputManager.Key.Xbox_X))
	        {
		        scene.DeleteView.ChangeSort();
	        }
	        else if (input.GetButtonDown(InputManager.Key.Profile))
	        {
		        onOpenProfile?.Invoke();
	        }
	        else if (input.GetButtonDown(InputManager.Key.BattleDeck))
	        {
		        onOpenBattleDeck?.Invoke();
	        }
	        else if (input.GetButtonDown(InputManager.Key.Pause))
	        {
		        onOpenGameMenu?.Invoke();
	        }
	        else if (input.GetButtonDown(InputManager.Key.CursorUp))
	        {
		        scene.DeleteView.MoveVerticalCursor(true);
	        }
	        else if (input.GetButtonDown(InputManager.Key.CursorDown))
	        {
		        scene.DeleteView.MoveVerticalCursor(false);
	        }
	        else if (input.GetButtonDown(InputManager.Key.CursorLeft))
	        {
		        scene.DeleteView.MoveHorizontalCursor(true);
	        }
	        else if (input.GetButtonDown(InputManager.Key.CursorRight))
	        {
		        scene.DeleteView.MoveHorizontalCursor(false);
	        }
        }
        
        /// <summary>
        /// 状態の変更
        /// </summary>
        /// <param name="state"></param>
        public void ChangeState(State state)
        {
	        // State and touchBlock change together: ChangeState(State.Upgrade) deactivates
	        // touchBlock and ChangeState(State.None) activates it. Writing the field any other way
	        // would leave the two out of step.
	        this.state = state;
	        touchBlock.SetActive(state == State.None);
        }
        
        /// <summary>
        /// Each On* setter assigns rather than combines, so a later call replaces the earlier
        /// handler and passing null silences that input.
        /// </summary>
        public void OnDecidedCard(Action<CampMainView.CardType> action)
        {
	        onDecidedCard = action;
        }
        
        public void OnUseCard(Action<CampMainView.CardType> action)
        {
	        onUseCard = action;
        }
        
        public void OnCancelCard(Action action)
        {
	        onCancelCard = action;
        }
        
        public void OnUpgradeCard(Action<Data.UnitData> action)
        {
	        onUpgradeCard = action;
        }
        
        public void OnDeleteCard(Action<Data.UnitData> action)
        {
	        onDeleteCard = action;
        }

        public void OnOpenProfile(Action action)
        {
	        onOpenProfile = action;
        }
        
        public void OnOpenBattleDeck(Action action)
        {
	        onOpenBattleDeck = action;
        }
        
        public void OnOpenGameMenu(Action action)
        {
	        onOpenGameMenu = action;
        }
    }
}
