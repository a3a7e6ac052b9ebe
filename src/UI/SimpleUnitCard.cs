/*
 * Unit card that shows cost and level, keeps the UnitData it was given, and can show one chosen
 * stat in a text slot. Selection toggles an optional frame and swaps the scale of a root between
 * two serialized scales. PlayDeleteEffect hides the card image and plays an effect with its
 * sprite. StopDeleteEffect, run on Awake and on every ApplyParam, restores the image so a reused
 * card looks normal.
 */
using Framework;
using Project.App.Common;
using Project.Common;
using Project.Db;
using Project.Utility;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// ユニット用カードUI(シンプル)
    /// </summary>
    public class SimpleUnitCard : BaseUnitCard<Data.UnitData>
    {
        public enum ParamType
        {
            None,
            Level,
            Power,
            Life,
            ID,
            RangeType,
        }

        [SerializeField]
        private Text paramText = default;
        [SerializeField]
        private GameObject infoRootObj = default;
        [SerializeField]
        private GameObject selectFrameObj = default;
        [SerializeField]
        private Transform scaleRoot = default;
        [SerializeField]
        private UnitCardDeleteEffect deleteEffect = default;
        [SerializeField]
        private Vector3 defaultStateScale = Vector3.one;
        [SerializeField]
        private Vector3 selectStateScale = Vector3.one;

        public Data.UnitData UnitData { get; private set; }

        protected virtual void Awake()
        {
            SetSelectState(false);
            StopDeleteEffect();
        }

        public override void ApplyParam(Data.UnitData param)
        {
            // A card reused after a delete effect gets its image back before the new data is
            // applied.
            StopDeleteEffect();

            ApplyCost(param.Cost);
            ApplyLevel(param.Level);

            UnitData = param;
        }

        /// <summary>
        /// Reads UnitData, so ApplyParam must have been called first; a card with no text slot
        /// ignores the call.
        /// </summary>
        public void ShowParam(ParamType paramType)
        {
            if (paramText == null)
            {
                return;
            }

            // ParamType.None falls through the switch and clears the text to this empty string.
            var text = "";

            switch (paramType)
            {
                case ParamType.Level:
                    var unitLevelTextID = SingletonMonoBehaviour<DataManager>.I.MasterCommonText.Get(MasterCommonTextConst.ROW.UnitLevel);
                    // The level template comes from the common text table and is then resolved
                    // through the text master; its placeholder receives the level.
                    text = string.Format(SingletonMonoBehaviour<DataManager>.I.MasterText.Get(unitLevelTextID), UnitData.Level);
                    break;

                case ParamType.Power:
                    text = UnitData.Power.ToString();
                    break;

                case ParamType.Life:
                    text = UnitData.LifeMax.ToString();
                    break;

                case ParamType.ID:
                    // Pads to at least two digits: id 7 shows "07" and id 123 shows "123".
                    text = UnitData.ID.ToString("D2");
                    break;

                case ParamType.RangeType:
                    text = UnitData.RangeTypeText;
                    break;
            }

            SingletonMonoBehaviour<TextManager>.I.AttachText(paramText, text, TextManager.FontType.Common);
        }

        public void SetActiveInfo(bool isActive)
        {
            infoRootObj.SetActive(isActive);
        }

        public override void SetSelectState(bool isSelect)
        {
            base.SetSelectState(isSelect);

            if (selectFrameObj != null)
            {
                selectFrameObj.SetActive(isSelect);
            }

            // With both scales at their default of one, selection changes nothing visible here
            // apart from the frame.
            scaleRoot.localScale = isSelect ? selectStateScale : defaultStateScale;
        }

        public void PlayDeleteEffect(Action onFinish)
        {
            if (selectFrameObj != null)
            {
                selectFrameObj.SetActive(false);
            }

            // The sprite is passed to the effect before the card image is hidden, so the effect
            // shows what the card showed.
            deleteEffect.Play(cardImage.sprite, onFinish);
            cardImage.gameObject.SetActive(false);
        }

        private void StopDeleteEffect()
        {
            if (deleteEffect != null)
            {
                deleteEffect.gameObject.SetActive(false);
            }
            cardImage.gameObject.SetActive(true);
        }
    }
}
