/*
 * Drives the camp menu, where the player chooses among cards whose 1-based IDs map to CardType.
 * The cursor index, hover and left or right moves set the selection, and Update highlights the
 * selected card and raises its parent to the top of the draw order. LateUpdate moves the cards by
 * state: in CardSelect each card eases back to its layout slot; in CardConfirm all cards gather on
 * the second card's position. ConfirmSelectCard locks input, switches to CardConfirm and shows the
 * OK button, and CancelSelectCard undoes all three. Clicking a card reports its CardType through
 * the handler set by OnDecidedCard.
 */
using System;
using Framework;
using Project.Common;
using Project.Component;
using Project.Data;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI {
    /// <summary>
    /// 陣地のメインView
    /// </summary>
    public class CampMainView : BaseAnimationView<int> {
        /// <summary>
        /// タイトルテキスト
        /// </summary>
        [SerializeField]
        private Text titleText;

        /// <summary>
        /// お金の獲得表示
        /// </summary>
        [SerializeField]
        private ObtainMoneyView moneyView;

        /// <summary>
        /// カードの一覧
        /// </summary>
        [SerializeField]
        private CampCard[] campCardList;

        /// <summary>
        /// カード選択のカーソル
        /// </summary>
        [SerializeField]
        private MoveableCursor cursor;

        /// <summary>
        /// OKボタン
        /// </summary>
        [SerializeField]
        private Button okButton;

        /// <summary>
        /// 選択中のカード
        /// </summary>
        public CardType SelectCard => (CardType)(cursor.CurrentIdx + 1);

        /// <summary>
        /// 現在のState
        /// </summary>
        private State currentState = State.None;

        /// <summary>
        /// カードの種類
        /// </summary>
        public enum CardType {
            /// <summary>
            /// Value 0 is not produced by the cursor mapping.
            /// </summary>
            None,

            /// <summary>
            /// カード探し
            /// </summary>
            Searching,

            /// <summary>
            /// 強化
            /// </summary>
            Upgrade,

            /// <summary>
            /// 削除
            /// </summary>
            Delete,
        }

        /// <summary>
        /// State
        /// </summary>
        public enum State {
            /// <summary>
            /// In None, LateUpdate moves no cards; OnStart switches the state to CardSelect.
            /// </summary>
            None,
            CardSelect,
            CardConfirm,
        }

        /// <summary>
        /// カードが確定された
        /// </summary>
        private Action<CardType> onDecidedCard;

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void OnInit() {
            // The OK button stays hidden until a selection is confirmed.
            okButton.gameObject.SetActive(false);
            for (var i = 0; i < campCardList.Length; ++i) {
                // Each card receives i + 1. The handlers below treat card.ID - 1 as its cursor
                // index and card.ID as its CardType.
                campCardList[i].ApplyParam(i + 1);
                campCardList[i].SetSelectState(false);
            }
            // The cursor's range equals the number of cards.
            cursor.Setup(campCardList.Length);
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        public override void Setup() {
            SingletonMonoBehaviour<TextManager>.I.AttachText(titleText, SingletonMonoBehaviour<DataManager>.I.MasterCampText.Get(MasterCampTextConst.ROW.Title), TextManager.FontType.Common);
            for (var i = 0; i < campCardList.Length; ++i) {
                var card = campCardList[i];
                card.OnHoverMouseCursor(() => {
                    //操作できないならイベント再生しない
                    if (!Interactable) {
                        return;
                    }

                    SetSelectIdx(card.ID - 1);
                    SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(
                        SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1)
                    );
                });
                card.OnClick(() => {
                    //操作できないならイベント再生しない
                    if (!Interactable) {
                        return;
                    }

                    SetSelectIdx(card.ID - 1);
                    // The card's ID is cast straight to CardType, relying on the 1-based numbering
                    // set in OnInit.
                    onDecidedCard?.Invoke((CardType)card.ID);
                });
            }
        }

        /// <summary>
        /// パラメータを設定
        /// </summary>
        public override void ApplyParam(int param) {
            // The integer parameter is the amount passed to the money view.
            moneyView.ApplyParam(param);
        }

        /// <summary>
        /// 画面を開く
        /// </summary>
        protected override void OnOpen() {
            moneyView.Open();
        }

        /// <summary>
        /// 再生開始
        /// </summary>
        protected override void OnStart() {
            base.OnStart();
            // Card movement in LateUpdate starts only after this state change.
            currentState = State.CardSelect;
        }

        /// <summary>
        /// 時間経過での処理を更新
        /// </summary>
        private void Update() {
            for (var i = 0; i < campCardList.Length; ++i) {
                var card = campCardList[i];
                // The highlight follows the cursor index every frame, whether it was set by keys,
                // hover or click.
                card.SetSelectState(i == cursor.CurrentIdx);
                if (card.IsSelect) {
                    // Making the parent the last sibling draws the selected card above the others.
                    card.transform.parent.SetAsLastSibling();
                }
            }
        }

        /// <summary>
        /// 毎フレームフィックスされる座標の更新系を呼ぶ
        /// </summary>
        private void LateUpdate() {
            switch (currentState) {
                case State.CardSelect:
                    UpdateCardSelectState();
                    break;
                case State.CardConfirm:
                    UpdateCardConfirmState();
                    break;
            }
        }

        /// <summary>
        /// カード選択状態の更新
        /// </summary>
        private void UpdateCardSelectState() {
            //座標をレイアウトと一致させる
            for (var i = 0; i < campCardList.Length; ++i) {
                var card = campCardList[i];
                // Each frame the card covers a fraction of the remaining distance to its parent.
                // At 60 fps that is about 12/60 = 0.2, so the motion eases out.
                card.transform.position = Vector3.Lerp(card.transform.position, card.transform.parent.position, Time.unscaledDeltaTime * 12.0f);
                // Keeping the sibling index equal to the array index holds a fixed order in the
                // hierarchy.
                card.transform.SetSiblingIndex(i);
            }
        }

        /// <summary>
        /// カード確認表示の更新
        /// </summary>
        private void UpdateCardConfirmState() {
            //座標を中央にそろえる
            for (var i = 0; i < campCardList.Length; ++i) {
                var card = campCardList[i];
                // Every card eases toward the second card's position, which is also that card's
                // own, so it stays in place while the others close in on it. This needs at least
                // two cards.
                card.transform.position = Vector3.Lerp(card.transform.position, campCardList[1].transform.position, Time.unscaledDeltaTime * 12.0f);
                card.transform.SetSiblingIndex(i);
            }
        }

        /// <summary>メインカード背景を非活性／活性化する</summary>
        public void SetMainCardBlackOut(int index, bool isBlackOut) {
            // The index is 0-based, matching the cursor, not the card ID.
            campCardList[index].SetBlackOut(isBlackOut);
        }

        /// <summary>
        /// お金のView背景を非活性／活性化する
        /// </summary>
        public void SetMoneyViewBlackOut(bool isBlackOut) {
            moneyView.SetActiveBlackOut(isBlackOut);
        }

        /// <summary>
        /// カード選択確定
        /// </summary>
        public void ConfirmSelectCard() {
            // Interaction is locked before the state switches, so a click cannot change the
            // selection while the cards gather.
            Interactable = false;

            currentState = State.CardConfirm;

            okButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// カード選択取消
        /// </summary>
        public void CancelSelectCard() {
            // This reverses each step of ConfirmSelectCard.
            Interactable = true;

            currentState = State.CardSelect;
            okButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// 左カーソルを動かす
        /// </summary>
        public void MoveLeftCursor() {
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(
                SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1)
            );
            // The sound plays before the move, whatever the result of MovePrev.
            cursor.MovePrev();
        }

        /// <summary>
        /// 右カーソルを動かす
        /// </summary>
        public void MoveRightCursor() {
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(
                SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1)
            );
            cursor.MoveNext();
        }

        /// <summary>
        /// Indexを設定
        /// </summary>
        private void SetSelectIdx(int idx) {
            cursor.CurrentIdx = idx;
        }

        /// <summary>
        /// カード決定
        /// </summary>
        public void OnDecidedCard(Action<CardType> action) {
            // A later call replaces the stored handler.
            onDecidedCard = action;
        }

        /// <summary>
        /// オーケーボタンを押した
        /// </summary>
        public void OnClickOk(Action action) {
            // Each call adds another listener, so handlers accumulate.
            okButton.onClick.AddListener(() => {
                action?.Invoke();
            });
        }
    }
}
