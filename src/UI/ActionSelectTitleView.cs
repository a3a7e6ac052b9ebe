/*
 * Sets the action-select title from the master text table and toggles its black-out objects. The
 * same Title row goes into both the normal text and the black-out text, so both show the same
 * title. SetActiveBlackOutObject sets every listed object to the given state.
 */
using Framework;
using Project.Db;
using Project.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public sealed class ActionSelectTitleView : MonoBehaviour
    {
        [SerializeField] private Text titleText = default;
        [SerializeField] private Text blackOutTitleText = default;
        [SerializeField] private GameObject[] blackOutObjects = default;

        public void ApplyTitle()
        {
            SingletonMonoBehaviour<TextManager>.I.AttachText(titleText, SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get(MasterActionSelectTextConst.ROW.Title), TextManager.FontType.Common);
            SingletonMonoBehaviour<TextManager>.I.AttachText(blackOutTitleText, SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get(MasterActionSelectTextConst.ROW.Title), TextManager.FontType.Common);
        }

        public void SetActiveBlackOutObject(bool isBlackOut)
        {
            for (int i = 0; i < blackOutObjects.Length; i++)
            {
                blackOutObjects[i].SetActive(isBlackOut);
            }
        }
    }
}
