/*
 * Displays a punishment item card whose name and description come from the master entry for the
 * item's ID. Each frame, Update eases the card toward the slot set by SetHandCardPosAndAngle.
 * Following the inherited IsSelect flag, it switches scale and the selection frame. The card
 * ignores pointer hits until Interactable is set to true.
 */
using Framework;
using Project.Common;
using Project.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public sealed class PunishmentItemCard : BaseCard<PunishmentItemData>
    {
        [SerializeField] private GameObject selectFrameObj = null;
        [SerializeField] private Text nameText = null;
        [SerializeField] private Text descriptText = null;

        [SerializeField] private Image[] raycastTargetList = null;
        [SerializeField] private GameObject[] blackOutObjList = null;

        /// <summary>
        /// Unselected cards show at 70 percent and selected ones at full size.
        /// </summary>
        private readonly Vector3 DefaultScale = new Vector3(0.7f, 0.7f, 1.0f);
        private readonly Vector3 SelectStateScale = Vector3.one;

        private Vector3 handCardPos = Vector3.zero;
        private float handCardAngle = 0;

        public bool Interactable
        {
            set
            {
                foreach (Image image in raycastTargetList)
                {
                    image.raycastTarget = value;
                }
            }
        }

        private void Awake()
        {
            transform.localScale = DefaultScale;
            selectFrameObj.SetActive(false);
            BlackOut(false);
            Interactable = false;
        }

        public override void ApplyParam(PunishmentItemData param)
        {
            ID = param.ID;
            MasterPunishmentItem.Data masterPunishmentItem = SingletonMonoBehaviour<DataManager>.I.MasterPunishmentItem.Get(param.ID);
            SingletonMonoBehaviour<TextManager>.I.AttachText(nameText, masterPunishmentItem.NameTextID, TextManager.FontType.Common);
            SingletonMonoBehaviour<TextManager>.I.AttachText(descriptText, masterPunishmentItem.DescriptTextID, TextManager.FontType.Common);
        }

        private void Update()
        {
            // A factor of 16 on unscaled time covers about 27 percent of the remaining gap per 60
            // fps frame, and motion continues when Time.timeScale is zero.
            transform.localPosition = Vector3.Slerp(transform.localPosition, handCardPos, Time.unscaledDeltaTime * 16f);
            SetAngle(Mathf.Lerp(angle, handCardAngle, Time.unscaledDeltaTime * 16));
            transform.localScale = IsSelect ? SelectStateScale : DefaultScale;
            selectFrameObj.SetActive(IsSelect);
        }

        public void SetHandCardPosAndAngle(Vector3 pos, float angle)
        {
            handCardPos = pos;
            handCardAngle = angle;
        }

        /// <summary>
        /// Switches every black-out object together.
        /// </summary>
        public void BlackOut(bool isBlackOut)
        {
            foreach (GameObject blackObj in blackOutObjList)
            {
                blackObj.SetActive(isBlackOut);
            }
        }
    }
}
