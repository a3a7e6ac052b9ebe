/*
 * Holds one guide page's text slots and fills them from master data. ApplyGuideID loads the page
 * rows for an ID, and UpdateText writes each row's text ID into the Text slot with the same index.
 * UpdateText can be rerun later to refresh the text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Framework;
using Project.Data;
using Project.Common;
using Project.Db;

namespace Project.UI
{
    /// <summary>
    /// 操作説明ガイドのページ
    /// </summary>
    sealed public class ConfigGuidePageView : MonoBehaviour
    {
        [SerializeField] Text[] guideTextList;

        private List<MasterConfigGuidePage.Data> pageList;

        //--------------------------------------------------------
        /// <summary>
        /// IDからガイドのページを割り当てる
        /// </summary>
        /// <param name="id"></param>
        //--------------------------------------------------------
        public void ApplyGuideID(int id)
        {
            pageList = SingletonMonoBehaviour<DataManager>.I.MasterConfigGuidePage.Get(id);
            UpdateText();
        }

        //--------------------------------------------------------
        /// <summary>
        /// テキストの更新
        /// </summary>
        //--------------------------------------------------------
        public void UpdateText()
        {
            // The loop runs over the loaded rows, not the slots, so row i goes to slot i. pageList
            // must be set by ApplyGuideID before this runs.
            for (int i = 0; i < pageList.Count; i++)
            {
                SingletonMonoBehaviour<TextManager>.I.AttachText(guideTextList[i], pageList[i].TextID, TextManager.FontType.Common);
            }
        }
    }
}
