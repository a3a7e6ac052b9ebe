/*
 * Drives the use and override command buttons shown beside the selected hand card. It greys out
 * the use button, switches between a two-command layout and a centred single-command layout,
 * places itself at a given x with a fixed y, toggles blackout overlays and forwards button clicks
 * to callers. Awake records the use command's editor position before anything moves it, so
 * SetActiveOverriedeCommand can put it back later.
 */
using System;
using Project.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public sealed class BattleCardCommandView : MonoBehaviour
    {
        [SerializeField] private Button useButton;
        [SerializeField] private Button overrideButton;
        [SerializeField] private GameObject useCommandObj;
        [SerializeField] private GameObject overrideCommandObj;
        [SerializeField] private GameObject[] leftCommandBgObj;
        [SerializeField] private GameObject[] centerCommandBgObj;
        [SerializeField] private PlatformButtonIcon cardUseIcon;
        [SerializeField] private PlatformButtonIcon overrideIcon;
        [SerializeField] private Image[] cardUseButtonImage;
        [SerializeField] private Text cardUseText;
        [SerializeField] private Text overrideText;
        [SerializeField] private float localPosY;
        [SerializeField] private Vector3 centerCommandPos;
        [SerializeField] private GameObject[] blackOutObj;

        /// <summary>
        /// Editor-placed position of the use command, captured in Awake and restored whenever the
        /// override command is shown.
        /// </summary>
        private Vector3 useCommandLocalPos;

        public Transform OverrideButtonTrans => overrideButton.transform;

        private void Awake()
        {
            useCommandLocalPos = useCommandObj.transform.localPosition;
            BlackOut(false);
        }

        private void Start()
        {
            // Both labels are looked up from rows of the battle text master data and attached with
            // the common font.
            TextManager.I.AttachText(cardUseText, DataManager.I.MasterBattleText.Get(Db.MasterBattleTextConst.ROW.UseCard), TextManager.FontType.Common);
            TextManager.I.AttachText(overrideText, DataManager.I.MasterBattleText.Get(Db.MasterBattleTextConst.ROW.Override), TextManager.FontType.Common);
        }

        public void SetEnableCardUse(bool isEnable)
        {
            var color = isEnable ? Color.white : Color.grey;
            cardUseText.color = color;

            foreach (var targetImage in cardUseButtonImage)
            {
                targetImage.color = color;
            }
        }

        public void SetActiveOverriedeCommand(bool isActive)
        {
            overrideCommandObj.SetActive(isActive);
            // With override shown, the use command goes back to its captured position; otherwise
            // it moves to centerCommandPos. The left and centre background sets are switched
            // opposite to each other, so only one set is visible at a time.
            useCommandObj.transform.localPosition = isActive ? useCommandLocalPos : centerCommandPos;

            foreach (var bgObj in leftCommandBgObj)
            {
                bgObj.SetActive(isActive);
            }

            foreach (var bgObj in centerCommandBgObj)
            {
                bgObj.SetActive(!isActive);
            }
        }

        public void SetLocalPosX(float x)
        {
            var pos = transform.localPosition;
            pos.x = x;
            // Only x comes from the caller; y is always the serialized localPosY and z is forced
            // to 0.
            pos.y = localPosY;
            pos.z = 0;
            transform.localPosition = pos;
        }

        public void BlackOut(bool isBlackOut)
        {
            foreach (var obj in blackOutObj)
            {
                obj.SetActive(isBlackOut);
            }
        }

        public void OnClickUseButton(Action action)
        {
            // Listeners are added, not replaced, so calling this twice makes one click run both
            // actions.
            useButton.onClick.AddListener(() => { action?.Invoke(); });
        }

        public void OnClickOverrideButton(Action action)
        {
            // Same stacking as the use button: each call adds another listener to the override
            // button.
            overrideButton.onClick.AddListener(() => { action?.Invoke(); });
        }
    }
}
