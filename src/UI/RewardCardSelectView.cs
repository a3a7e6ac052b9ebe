/*
 * Shows a stack of reward cards with a Discard/Obtain button pair. ApplyParam instantiates one
 * RewardCard per reward, fanned out by cardPosOffset. RemoveRewardCard destroys one card and
 * restacks the rest, and both update the remaining count. OnInit gives the buttons ids that match
 * the Button enum. A MoveableCursor is kept in step with the button group, so keyboard moves,
 * hover and clicks all select the same button. A press reports the chosen Button to the handler
 * set by OnDecidedButton.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Project.Common;
using Project.Data;
using Project.Component;
using Project.Db;

namespace Project.UI
{
    public sealed class RewardCardSelectView : BaseAnimationView<List<RewardData>>
    {
        /// <summary>
        /// The values equal the button indices assigned in OnInit, so the button list must hold
        /// Discard first and Obtain second.
        /// </summary>
        public enum Button
        {
            None = -1,
            Discard = 0,
            Obtain = 1,
        }
        
        #region Field Inspector
        [SerializeField]
        private RewardCard cardPrefab = null;
        [SerializeField]
        private SpriteAtlas cardAtlas = null;
        [SerializeField]
        private Transform cardRoot = null;
        [SerializeField]
        private Text remainCardNumText = null;
        [SerializeField]
        private SelectableButtonGroup buttonGroup = null;
        [SerializeField]
        private MoveableCursor cursor = null;
        /// <summary>
        /// Card n sits at n times this offset; with the default, the card at index 2 sits at (50,
        /// -20).
        /// </summary>
        [SerializeField]
        private Vector2 cardPosOffset = new Vector2(25, -10);
        #endregion Field Inspector
        
        /** カードのリスト */
        private List<RewardCard> cardList = new List<RewardCard>();
        /** 押されたボタンのタイプ */
        public Button SelectButton => (Button)buttonGroup.SelectedButtonID;

        private Action<Button> onDecidedButton = null;

        /** OnInitの処理 */
        protected override void OnInit()
        {
            // ボタンにIDをあらかじめ付与
            for (var i = 0; i < buttonGroup.ButtonList.Count; i++)
            {
                // Ids are the list positions, which is what lets SelectButton and onDecidedButton
                // cast them to Button.
                buttonGroup.ButtonList[i].id = i;
            }

            buttonGroup.Selectable = true;
            
            gameObject.SetActive(false);
            cardPrefab.gameObject.SetActive(false);
        }

        // @override
        public override void Setup()
        {
            // The cursor gets one slot per button, so its index can be used directly as a button
            // id.
            cursor.Setup(buttonGroup.ButtonList.Count);
            buttonGroup.Setup();
            
            buttonGroup.OnSelectedButton(id =>
            {
                buttonGroup.ChangeSelectState(id);
                cursor.CurrentIdx = id;
            });
            // A press also reports the decision, and the cursor then moves to the pressed button.
            buttonGroup.OnPressedButton(id =>
            {
                buttonGroup.ChangeSelectState(id);
                onDecidedButton?.Invoke((Button)id);
                cursor.CurrentIdx = id;
            });
        }

        // @override
        public override void ApplyParam(List<RewardData> param)
        {
            for (var idx = 0; idx < param.Count; idx++)
            {
                var obj = Instantiate(cardPrefab.gameObject, cardRoot);
                var item = obj.GetComponent<RewardCard>();
                item.ApplyParam(param[idx]);
                item.AttachCardImage(cardAtlas.GetSprite(param[idx].RID));
                item.transform.localPosition = cardPosOffset * idx;
                // Each new card becomes the first sibling and so is drawn beneath the earlier
                // ones, leaving the card at index 0 on top.
                item.transform.SetAsFirstSibling();
                obj.SetActive(true);
                // cardList is not cleared here, so another call appends to the cards already
                // shown.
                cardList.Add(item);
            }
            ApplyRemainCardNum(cardList.Count);
        }

        /**
         * Viewから報酬用カードを削除する.
         * @param reward 削除したい報酬データ
         */
        public void RemoveRewardCard(RewardData reward)
        {
            // Cards are matched with == against their RewardData.
            var remove = cardList.Find(x => x.RewardData == reward);
            cardList.Remove(remove);
            Destroy(remove.gameObject);
            // Closes the gap: after the first of three cards is removed, the other two move to
            // offsets 0 and 1.
            for (var idx = 0; idx < cardList.Count; idx++)
            {
                cardList[idx].transform.localPosition = cardPosOffset * idx;
            }
            ApplyRemainCardNum(cardList.Count);
        }

        
        /**
         * 残りの報酬カードを更新する.
         * @param num 残りの報酬数
         */
        private void ApplyRemainCardNum(int num)
        {
            // Always at least two digits: 5 shows as "05" and 12 as "12".
            remainCardNumText.text = num.ToString("D2");
        }

        // @override
        protected override void OnStart()
        {
            // Discard is preselected each time the view starts, before the base start logic runs.
            SelectDiscardButton();
            base.OnStart();
        }

        /** 左ボタンが押された */
        public void MoveLeftCursor()
        {
            cursor.MovePrev();
            // Cursor moves only change the highlighted button; nothing is reported until a press.
            buttonGroup.ChangeSelectState(cursor.CurrentIdx);
        }

        /** 右ボタンが押された */
        public void MoveRightCursor()
        {
            cursor.MoveNext();
            buttonGroup.ChangeSelectState(cursor.CurrentIdx);
        }

        /** PCで捨てるボタンを選んだ状態にする */
        public void SelectDiscardButton()
        {
            cursor.CurrentIdx = (int)Button.Discard;
            buttonGroup.ChangeSelectState(cursor.CurrentIdx);
        }

        /**
         * ボタン群を表示させるかどうか.
         * @param isVisible 表示させるかどうか
         */
        public void SetVisibleButton(bool isVisible)
        {
            buttonGroup.gameObject.SetActive(isVisible);
        }
        
        /**
         * ボタンを決定した時の処理を登録する.
         * @param action ボタンを決定した時の処理
         */
        public void OnDecidedButton(Action<Button> action)
        {
            // Holds a single handler; a later call replaces it.
            onDecidedButton = action;
        }
    }
}
