/*
 * Builds one card per master character in a fan and keeps one card selected. ApplyParam creates
 * the cards, sets their art by unlock state, wires hover and click handlers, and records the
 * highest fan height. Update then re-lays every card each frame, lifting and straightening the
 * selected one and drawing it on top. Hover, MoveCursor and the initial ApplyParam call change or
 * report selectIdx and pass the selected ID to onSelectCard. Click passes it to onClickCard.
 */
using System;
using System.Collections.Generic;
using Framework;
using Project.Common;
using Project.Db;
using UnityEngine;
using UnityEngine.U2D;

namespace Project.UI
{
    /// <summary>
    /// キャラ選択画面 カード
    /// </summary>
    public sealed class CharacterSelectCardView : BaseAnimationView<Dictionary<int, bool>>
    {
        [SerializeField]
        private FanLayout fanLayout;

        [SerializeField]
        private CharacterSelectCard cardPrefab;

        [SerializeField]
        private GameObject touchBlock;

        [SerializeField]
        private SpriteAtlas cardAtlas;

        [SerializeField]
        private float selectCardOffsetY = 100f;

        [SerializeField]
        private Transform decideCardTrans;

        // 表示している全キャラの生成データ
        private List<CharacterSelectCard> cardList = new List<CharacterSelectCard>();

        // 選択しているカードの index
        private int selectIdx = 0;

        // カードの拡縮タイマー用変数
        private float timer = 0.0f;

        // 選択したキャラのID
        public int SelectCharacterID => cardList[selectIdx].ID;

        // カードを選択した時のイベントリスナー
        private Action<int> onSelectCard = null;

        // カードをクリックした時のイベントリスナー
        private Action<int> onClickCard = null;

        // カードの初期座標 高さ
        private float cardSelectBaseHeightPos = 0.0f;

        protected override void OnInit()
        {
            // The template stays hidden; each clone is switched back on after Instantiate.
            cardPrefab.gameObject.SetActive(false);
        }

        public override void ApplyParam(Dictionary<int, bool> param)
        {
            List<Data.MasterCharacter.Data> dataList = DataManager.I.MasterCharacter.GetAll();

            for (int i = 0; i < dataList.Count; i++)
            {
                Data.MasterCharacter.Data charaData = dataList[i];

                // カードを生成
                CharacterSelectCard card = GameObject.Instantiate(cardPrefab, fanLayout.Root);

                cardList.Add(card);

                card.gameObject.SetActive(true);

                // The dictionary must hold a key for every master character ID or the indexer
                // throws. A false value leaves the card without its character art.
                if (param[charaData.ID])
                {
                    Data.MasterCharacterResource.Data resourceData
                        = DataManager.I.MasterCharacterResource.Get(charaData.ID);

                    // キャラカード画像をセット
                    card.AttachCardImage(cardAtlas.GetSprite(resourceData.CardSpriteName));
                }

                // カーソルが乗った時のイベントリスナを登録
                card.OnHoverMouseCursor(() =>
                {
                    // charaData is declared inside the loop, so each closure keeps its own card's
                    // ID. Hovering moves the selection to that card.
                    this.selectIdx = cardList.FindIndex(x => x.ID == charaData.ID);

                    this.onSelectCard?.Invoke(charaData.ID);
                });

                // クリックした時のイベントリスナを登録
                card.OnClick(() =>
                {
                    // Clicks are ignored while the view is not Interactable. The ID reported is
                    // the one at selectIdx, not the ID captured in this closure.
                    if (!Interactable) return;

                    // クリックした時、選択しているカードで反応
                    this.onClickCard?.Invoke(SelectCharacterID);
                });

                card.ApplyParam(charaData);

                // 全体の長さを割り当てる
                (Vector3 pos, float angle) = fanLayout.GetPosAndAngle(i, dataList.Count);

                card.SetPosAndAngle(pos, angle);

                // 基本位置を調整
                if (pos.y > this.cardSelectBaseHeightPos)
                {
                    // Example: if the fan slots reach y values of 10, 40 and 10, the base becomes
                    // 40.
                    this.cardSelectBaseHeightPos = pos.y;
                }
            }

            // 最初に選択され格納された時の処理
            onSelectCard?.Invoke(cardList[this.selectIdx].ID);
        }

        /// <summary>
        /// Recomputes the position and angle of every card each frame, so a change to selectIdx
        /// shows up on the next frame without any other call.
        /// </summary>
        private void Update()
        {
            // カードを更新
            for (int idx = 0; idx < cardList.Count; idx++)
            {
                CharacterSelectCard card = cardList[idx];

                // 選択しているカードの状態を更新
                card.SetSelectState(idx == selectIdx);

                // 初期位置を取得
                (Vector3 pos, float angle) = fanLayout.GetPosAndAngle(idx, cardList.Count);

                // 選択しているカードは持ち上げる
                if (card.IsSelect)
                {
                    // The selected card rises to a fixed height above the highest slot, not above
                    // its own slot. With a base of 40 and an offset of 100 it moves to y 140.
                    pos.y = cardSelectBaseHeightPos + selectCardOffsetY;

                    // 正面方向に向かせる
                    angle = 0f;
                }

                // カードを状態に合わせて移動
                card.SetMovePosAndAngle(pos, angle);

                // Hierarchy上の順番をindex順にする
                card.transform.SetSiblingIndex(idx);
            }

            // Hierarchy上選択カードを最前面にする
            for (int idx = 0; idx < cardList.Count; idx++)
            {
                CharacterSelectCard card = cardList[idx];

                if (card.IsSelect)
                {
                    // UGUI draws later siblings over earlier ones. The first loop restores index
                    // order, and this moves only the selected card to the front.
                    card.transform.SetAsLastSibling();
                }
            }
        }

        public void MoveCursor(bool isLeft)
        {
            // The index wraps around. With 5 cards, moving left from 0 gives 4, and moving right
            // from 4 gives 0.
            if (isLeft)
            {
                selectIdx--;

                if (selectIdx < 0)
                {
                    selectIdx = cardList.Count - 1;
                }
            }
            else
            {
                selectIdx++;

                if (cardList.Count <= selectIdx)
                {
                    selectIdx = 0;
                }
            }

            // スレクトしたキャラのIDをセットして、レベルの表示を切り替える
            onSelectCard?.Invoke(SelectCharacterID);
        }

        // カードの操作を制御する
        public void InteractableCard(bool interactable)
        {
            foreach (CharacterSelectCard card in cardList)
            {
                card.Interactable = interactable;
            }
        }

        public void InteractableCard(int charaId, bool interactable)
        {
            CharacterSelectCard card = cardList.Find(x => x.ID == charaId);

            // List.Find returns null when no card has this ID, so an unknown ID is ignored.
            if (card == null) return;

            card.Interactable = interactable;
        }

        // カードを暗く表示する
        public void BlackOutCard(bool isBlackOut)
        {
            foreach (CharacterSelectCard card in cardList)
            {
                card.BlackOut(isBlackOut);
            }
        }

        public void BlackOutCard(int charaId, bool isBlackOut)
        {
            CharacterSelectCard card = cardList.Find(x => x.ID == charaId);

            // As above, a character ID with no card does nothing.
            if (card == null) return;

            card.BlackOut(isBlackOut);
        }

        /// <summary>
        /// カーソル移動して、ボタンでキャラ名を変更させたい時のActionを予約する
        /// </summary>
        public void OnSelectCard(Action<int> action)
        {
            // Replaces any earlier listener. It must be set before ApplyParam, or the initial
            // selection is not reported.
            onSelectCard = action;
        }

        /// <summary>
        /// カードのクリック時のActionを予約する
        /// </summary>
        public void OnClickCard(Action<int> action)
        {
            onClickCard = action;
        }
    }
}
