/*
 * Shows the operation guide as a cycle of pages inside the config screen. Setup builds one
 * ConfigGuidePageView per guide item row from that row's prefab under guideRoot, and wires the
 * left and right buttons. OnOpen refreshes every page's text and shows page 0. Next and previous
 * wrap around the item count, and ChangePage shows only the page at currentPageIdx and sets the
 * title from the matching item row. pageList and itemList are filled in the same order, so one
 * index means the same item in both.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;
using static Project.UI.ConfigMainView;

namespace Project.UI
{
    /// <summary>
    /// 操作説明ガイド表示ビュー
    /// </summary>
    public sealed class ConfigGuideView : BaseAnimationView<int>, IConfigPageView
    {
        [SerializeField] Text titleText;
        [SerializeField] Button leftButton;
        [SerializeField] Button rightButton;
        [SerializeField] Transform guideRoot;

        /// <summary>
        /// Page views in item order, so index i matches itemList[i].
        /// </summary>
        List<ConfigGuidePageView> pageList = new List<ConfigGuidePageView>();
        List<MasterConfigGuideItem.Data> itemList;
        /// <summary>
        /// Index of the shown page, shared by the button handlers and ChangePage. The wrap logic
        /// keeps it between 0 and itemList.Count - 1.
        /// </summary>
        int currentPageIdx;

        //--------------------------------------------------------
        /// <summary>
        /// セットアップ
        /// </summary>
        //--------------------------------------------------------
        public override void Setup()
        {
            // Setup has to run before OnOpen or any button press, because every later step indexes
            // itemList.
            itemList = SingletonMonoBehaviour<DataManager>.I.MasterConfigGuideItem.GetAll();
            foreach (var item in itemList)
            {
                var guideRootCache = GameObject.Instantiate(SingletonMonoBehaviour<AssetLoader>.I.GetAsset<GameObject>(item.PrefabRID), guideRoot);
                var guideView = guideRootCache.GetComponent<ConfigGuidePageView>();
                // Each page loads its own rows by the item ID.
                guideView.ApplyGuideID(item.ID);
                pageList.Add(guideView);
            }

            leftButton.onClick.AddListener(() =>
            {
                OpenPrevPage();
            });
            rightButton.onClick.AddListener(() =>
            {
                OpenNextPage();
            });
        }

        //--------------------------------------------------------
        /// <summary>
        /// オープン前処理
        /// </summary>
        //--------------------------------------------------------
        protected override void OnOpen()
        {
            base.OnOpen();
            foreach (var item in pageList)
            {
                item.UpdateText();
            }
            // Every open starts from the first page, whatever page was shown when the view was
            // last closed.
            ChangePage(0);
        }

        //--------------------------------------------------------
        /// <summary>
        /// 次のページを開く
        /// </summary>
        //--------------------------------------------------------
        public void OpenNextPage()
        {
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(
                SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
            currentPageIdx++;
            // Wraps past the end. With 3 items, index 2 becomes 3 and then goes back to 0.
            if (currentPageIdx >= itemList.Count)
            {
                currentPageIdx = 0;
            }
            ChangePage(currentPageIdx);
        }

        //--------------------------------------------------------
        /// <summary>
        /// 前のページを開く
        /// </summary>
        //--------------------------------------------------------
        public void OpenPrevPage()
        {
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(
                SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
            currentPageIdx--;
            // Wraps below zero. From index 0 with 3 items it goes to 2.
            if (currentPageIdx < 0)
            {
                currentPageIdx = itemList.Count - 1;
            }
            ChangePage(currentPageIdx);
        }

        //--------------------------------------------------------
        /// <summary>
        /// 操作説明を変える
        /// </summary>
        //--------------------------------------------------------
        private void ChangePage(int pageIdx)
        {
            currentPageIdx = pageIdx;
            SingletonMonoBehaviour<TextManager>.I.AttachText(titleText, itemList[pageIdx].TitleTextID, TextManager.FontType.Common);
            // Toggles every page, so only the chosen one stays active.
            for (int i = 0; i < pageList.Count; i++)
            {
                pageList[i].gameObject.SetActive(i == currentPageIdx);
            }
        }
    }
}
