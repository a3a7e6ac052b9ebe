/*
 * Drives a header row of character entries with a movable cursor, left and right arrow buttons,
 * and one underline marker per entry. Clicks on an entry or an arrow go through SetCursorIdx. That
 * method moves the cursor, shows the matching underline and notifies the OnChangedCursor listener.
 * ApplyCursorIdx does the same visual update without notifying anyone. Setup wires the buttons,
 * and ApplyParam then sizes the cursor to the entry count and resets the underline to the first
 * entry.
 */
using System;
using System.Collections.Generic;
using Project.Component;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// エピローグ画面のヘッダー
    /// </summary>
    public sealed class ExtraHeaderView : BaseAnimationView<List<Data.MasterCharacter.Data>>
    {
        [SerializeField] private List<ExtraHeaderCharaView> charaViewList;

        [SerializeField] private List<GameObject> characterUnderLineList;

        [SerializeField] private MoveableCursor    cursor;
        [SerializeField] private Button            leftArrow;
        [SerializeField] private Button            rightArrow;
        [SerializeField] private Button            backButton;

        private Action<int> onChangedCursor;

        public override void Setup()
        {
            for (int i = 0; i < charaViewList.Count; i++)
            {
                // Each entry reports its own list index on click, so the order of charaViewList
                // defines the cursor positions.
                charaViewList[i].idx = i;
                charaViewList[i].OnClickButton(idx => { SetCursorIdx(idx); });
            }
            
            leftArrow.onClick.AddListener(() => { MoveCursor(true); });

            rightArrow.onClick.AddListener(() => { MoveCursor(false); });
        }

        public override void ApplyParam(List<Data.MasterCharacter.Data> param)
        {
            // The cursor range comes from the number of entry views, not from the passed list.
            cursor.Setup(charaViewList.Count);
            
            SetActiveUnderLine(0);
        }

        /// <summary>
        /// カーソルインデックスを反映する
        /// </summary>
        /// <param name="idx"></param>
        public void ApplyCursorIdx(int idx)
        {
            cursor.CurrentIdx = idx;
            
            SetActiveUnderLine(idx);
        }

        public void MoveCursor(bool isLeft)
        {
            if (isLeft)
            {
                cursor.MovePrev();
            }
            else
            {
                cursor.MoveNext();
            }
            
            SetCursorIdx(cursor.CurrentIdx);
        }

        private void SetCursorIdx(int idx)
        {
            ApplyCursorIdx(idx);
            // Listeners get a one-based number: cursor index 0 is reported as 1, index 2 as 3.
            onChangedCursor?.Invoke(idx + 1);
        }

        private void SetActiveUnderLine(int index)
        {
            // Only the underline at index is shown; an index outside the list hides them all.
            for (int i = 0; i < characterUnderLineList.Count; i++)
            {
                if (i == index)
                {
                    characterUnderLineList[i].SetActive(true);
                }
                else
                {
                    characterUnderLineList[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Replaces any earlier handler, so only the last one set is called.
        /// </summary>
        public void OnChangedCursor(Action<int> action)
        {
            onChangedCursor = action;
        }
        
        /// <summary>
        /// AddListener appends, so each call adds another handler instead of replacing one.
        /// </summary>
        public void OnClickBackButton(Action action)
        {
            backButton.onClick.AddListener(() => action?.Invoke());
        }
    }
}
