/*
 * Shows the card-info guide text and its platform button icon during battle. Init clears the
 * blackout tint and attaches the guide text from battle text master data, OnChangeInputInterface
 * swaps the icon when the input device changes, and BlackOut tints every listed graphic.
 */
using Framework;
using Project.Common;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public sealed class BattleGuideView : MonoBehaviour
    {
        [SerializeField] private Text guideText;
        [SerializeField] private PlatformButtonIcon platformIcon;
        [SerializeField] private Graphic[] blackOut;

        public void Init()
        {
            BlackOut(false);
            SingletonMonoBehaviour<TextManager>.I.AttachText(guideText,
                SingletonMonoBehaviour<DataManager>.I.MasterBattleText.Get(MasterBattleTextConst.ROW.GuideCardInfo),
                TextManager.FontType.Common);
        }

        public void OnChangeInputInterface()
        {
            platformIcon.SwitchIcon();
        }

        public void BlackOut(bool isBlackOut)
        {
            // Gray darkens the graphics while blacked out; white restores their untinted look.
            Color color;
            if (isBlackOut)
            {
                color = Color.gray;
            }
            else
            {
                color = Color.white;
            }

            foreach (var img in blackOut)
            {
                img.color = color;
            }
        }
    }
}
