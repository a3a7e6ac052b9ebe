/*
 * Adds to the simple unit card a selection icon that follows the base selection state, and a fill
 * gauge that starts empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public sealed class GaugeUnitCard : SimpleUnitCard
    {
        [SerializeField] private GameObject selectIconObj = null;
        [SerializeField] private Image gaugeImage = null;

        protected override void Awake()
        {
            base.Awake();
            SetProgress(0);
        }

        public override void SetSelectState(bool isSelect)
        {
            base.SetSelectState(isSelect);
            selectIconObj.SetActive(isSelect);
        }

        /// <summary>
        /// rate goes straight into Image.fillAmount, where 0 is empty and 1 is full.
        /// </summary>
        public void SetProgress(float rate)
        {
            gaugeImage.fillAmount = rate;
        }
    }
}
