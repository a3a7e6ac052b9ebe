/*
 * Hold-to-skip gauge: each Hold call adds the frame's time, the gauge fills over two seconds, and
 * reaching full resets it and fires the max-gauge callback. The gauge root is hidden whenever the
 * fill is zero.
 */
namespace Project.UI
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using Framework;

    public sealed class SkipGauge : BaseUI<float>
    {
        private const float HoldDuration = 2;

        [SerializeField]
        private GameObject rootObj = default;
        [SerializeField]
        private Image gaugeImage = default;
        [SerializeField]
        private PlatformButtonIcon[] platformIcon = default;

        private float holdElapsed = 0;

        private Action onMaxGauge = default;

        public override void ApplyParam(float param)
        {
            gaugeImage.fillAmount = param;
            rootObj.SetActive(0 < param);
        }
        public void Hold()
        {
            // Call this once per frame while the button is held; at 60 fps about 120 calls reach 2
            // seconds.
            holdElapsed = Mathf.Clamp(holdElapsed + Time.deltaTime, 0, HoldDuration);
            if(HoldDuration <= holdElapsed)
            {
                // Reset runs before the callback, so the gauge is already empty and the ApplyParam
                // that follows shows 0.
                Reset();
                onMaxGauge?.Invoke();
            }
            ApplyParam(holdElapsed / HoldDuration);
        }
        public void Reset()
        {
            holdElapsed = 0;
            ApplyParam(0);
        }

        public void OnChangeInputInterface()
        {
            foreach(var icon in platformIcon)
            {
                icon.SwitchIcon();
            }
        }

        public void OnMaxGauge(Action action)
        {
            onMaxGauge = action;
        }
    }
}
