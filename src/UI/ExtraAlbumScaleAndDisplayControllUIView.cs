/*
 * Overlay for viewing an album still, with back, zoom and UI-visibility buttons plus flags for the
 * zoom and visibility states. The caller attaches button handlers through the OnClick methods and
 * removes them with the Clear methods. The view itself only flips its own flags and objects when
 * SwitchScale or SwitchVisible is called. Opening resets zoom to off and shows the UI, and closing
 * hides it; neither raises the visibility event.
 */
using System;
using Project.Component;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// おまけ要素スチルのズームと表示操作変更の画面
    /// </summary>
    public sealed class ExtraAlbumScaleAndDisplayControllUIView : Framework.BaseView<int>
    {
        [SerializeField] private Button backButton;
        [SerializeField] private Button zoomButton;
        [SerializeField] private Button uiVisibleButton;
        /// <summary>
        /// ズーム状態でオンオフを切り替えるオブジェクト
        /// </summary>
        [SerializeField] private OnOffObject zoomButtonOnOffObj;
        /// <summary>
        /// ui表示状態でオンオフを切り替えるオブジェクト
        /// </summary>
        [SerializeField] private OnOffObject uiVisibleButtonOnOffObj;
        [SerializeField] private GameObject uiObj;
        
        [SerializeField] private PlatformButtonIcon[] platformIcon;

        /// <summary>
        /// ui表示状態か.
        /// </summary>
        public bool IsVisibleUI { get; private set; } = true;
        
        /// <summary>
        /// ズームしているか.
        /// </summary>
        public bool IsScaleUp { get; private set; } = false;
        
        private Action<bool> onSwitchVisible;

        protected override void OnInit()
        {
            // The view starts closed, so it appears only when opened.
            Close();
        }

        protected override void OnOpen()
        {
            //reset off
            zoomButtonOnOffObj.IsOn = false;
            IsScaleUp = false;
            // Shows the UI without firing onSwitchVisible, so the reset is not reported as a
            // toggle.
            UpdateVisibleUI(true, false);
        }

        protected override void OnClose()
        {
            UpdateVisibleUI(false, false);
        }
        
        /// <summary>
        /// ズームの状態を切り替えます
        /// </summary>
        public void SwitchScale()
        {
            // Flips the flag and its on/off object only; no event is raised.
            IsScaleUp = !IsScaleUp;
            zoomButtonOnOffObj.IsOn = IsScaleUp;
        }

        /// <summary>
        /// ui表示状態を切り替えます
        /// </summary>
        public void SwitchVisible()
        {
            // Toggles visibility and reports the new state through onSwitchVisible.
            UpdateVisibleUI(!IsVisibleUI, true);
        }
        
        private void UpdateVisibleUI(bool isVisible, bool isActEvent)
        {
            IsVisibleUI = isVisible;
            uiObj.SetActive(isVisible);
            if (isActEvent)
            {
                onSwitchVisible?.Invoke(IsVisibleUI);
            }
        }

        /// <summary>
        /// タップ操作とボタン操作の切り替わりでアイコンを切り替えます
        /// </summary>
        public void OnChangeInputInterface()
        {
            foreach (var icon in platformIcon)
            {
                // Each icon switches between its tap form and its button-input form.
                icon.SwitchIcon();
            }
        }

        public void OnClickBackButton(Action action)
        {
            // AddListener adds to any existing handlers, so each call adds another one;
            // ClearOnClickBackButton removes them all.
            backButton.onClick.AddListener(() => action?.Invoke());
        }

        public void OnClickScaleButton(Action action)
        {
            zoomButton.onClick.AddListener(() => action?.Invoke());
        }

        public void OnClickUIVisibleButton(Action action)
        {
            uiVisibleButton.onClick.AddListener(() => action?.Invoke());
        }

        public void OnSwitchVisible(Action<bool> action)
        {
            // Replaces any earlier handler, unlike the button methods, which accumulate.
            onSwitchVisible = action;
        }

        public void ClearOnClickBackButton()
        {
            backButton.onClick?.RemoveAllListeners();
        }
        
        public void ClearOnClickScaleButton()
        {
            zoomButton.onClick?.RemoveAllListeners();
        }

        public void ClearOnClickUIVisibleButton()
        {
            uiVisibleButton.onClick?.RemoveAllListeners();
        }
    }
}
