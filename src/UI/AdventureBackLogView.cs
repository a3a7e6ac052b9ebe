/*
 * Lists past adventure messages in a scrolling back log, with cursor selection and a voice-replay
 * callback. ApplyParam reuses items left from earlier calls and creates more only when the log has
 * grown. Each item gets a 1-based button id in list order, and SelectMessageData maps the selected
 * id back to its item. OnOpen selects the newest entry and scrolls it into view.
 */
using Project.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public sealed class AdventureBackLogView : BaseAnimationView<List<MessageData>>
    {
        [SerializeField] private ScrollRect scrollRect = default;
        [SerializeField] private BackLogListItem listItemPrefab = default;
        [SerializeField] private Button closeButton = default;
        [SerializeField] private LoopSelectableButtonGroup buttonGroup = default;
        [SerializeField] private SelectContentFocusScroll focusScroll = default;

        /// <summary>
        /// This list only grows; items are reused across ApplyParam calls and never destroyed here.
        /// </summary>
        private List<BackLogListItem> listItemList = new List<BackLogListItem>();
        private Action<MessageData> onClickVoice = null;

        public MessageData SelectMessageData
        {
            get
            {
                int id = buttonGroup.SelectedButtonID;
                if (id < 0) { return null; }
                // Button ids start at 1, so id - 1 is the list index.
                return listItemList[id - 1].MessageData;
            }
        }

        protected override void OnInit()
        {
            canvasGroup.alpha = 0f;
            gameObject.SetActive(false);
        }

        public override void Setup()
        {
            listItemPrefab.gameObject.SetActive(false);
            buttonGroup.Setup();
        }

        public override void ApplyParam(List<MessageData> param)
        {
            // Generate List.
            var addCnt = param.Count - listItemList.Count;
            // addCnt is zero or negative when enough items already exist, and then nothing is
            // created.
            for (int i = 0; i < addCnt; i++)
            {
                var obj = Instantiate(listItemPrefab.gameObject, scrollRect.content);
                obj.SetActive(true);
                var listItem = obj.GetComponent<BackLogListItem>();
                listItemList.Add(listItem);
                buttonGroup.AddButton(listItem.Button);
            }

            for (int i = 0; i < param.Count; i++)
            {
                var listItem = listItemList[i];
                listItem.ApplyParam(param[i]);
                // Ids are reassigned on every call so they match the position of each message in
                // param.
                listItem.Button.id = i + 1;
                // Every item forwards to the onClickVoice field, so whichever handler OnClickVoice
                // stored last is the one called.
                listItem.OnClickVoiceButton((_) =>
                {
                    onClickVoice?.Invoke(_);
                });
            }

            buttonGroup.Selectable = true;
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            if (listItemList.Count <= 0) { return; }
            buttonGroup.ChangeSelectState(listItemList[listItemList.Count - 1].Button.id);
            // The scroll maths assumes every row is as tall as the prefab. With rows of 100 and 12
            // items, the last row spans 1100 to 1200. In a view 500 tall with content at 0, the
            // content moves to 700 so that row's bottom meets the view's bottom.
            float height = (listItemPrefab.transform as RectTransform).sizeDelta.y;
            var pos = scrollRect.content.anchoredPosition;
            var viewSize = (scrollRect.transform as RectTransform).sizeDelta.y;
            float top = height * (buttonGroup.SelectedButtonID - 1);
            float bottom = top + height;
            if (top - pos.y < 0)
            {
                scrollRect.content.anchoredPosition = new Vector2(0, top);
            }
            else if (viewSize < (bottom - pos.y))
            {
                scrollRect.content.anchoredPosition = new Vector2(0, bottom - viewSize);
            }
        }

        public void MoveVerticalCursor(bool isUp)
        {
            // Passes isUp and its opposite as the up and down flags, so one direction moves per
            // call.
            buttonGroup.UpdateCursor(isUp, !isUp);
            focusScroll.Focus(buttonGroup.SelectedButton.transform as RectTransform, 0.25f);
        }

        public void OnClickVoice(Action<MessageData> action)
        {
            onClickVoice = action;
        }

        /// <summary>
        /// Each call adds another listener; earlier ones stay registered.
        /// </summary>
        public void OnSelectedClose(Action action)
        {
            closeButton.onClick.AddListener(() =>
            {
                action?.Invoke();
            });
        }
    }
}
