/*
 * Splash view that counts down displayDuration while interactable and closes once it reaches zero
 * or any key is pressed. The caller registers open and finish callbacks, which fire from the base
 * view's OnOpen and OnFinish hooks.
 */
using Cysharp.Threading.Tasks;
using Project.Common;
using UnityEngine;
using System;

namespace Project.UI
{
    /// <summary>
    /// スプラッシュビュー
    /// 画面が表示されて、一定時間経過もしくはキー入力で次のビューに遷移する。
    /// </summary>
    public sealed partial class SplashView : BaseFadeView<SplashView.ViewData>
    {
        [SerializeField]
        private float displayDuration = 0.5f;

        private Action onOpenView;
        private Action onFinishedView;

        private void Update()
        {
            if (Interactable == false)
            {
                return;
            }

            // The serialized field itself is decremented, so it holds the remaining time; at 60
            // fps the default 0.5 lasts about 30 frames.
            displayDuration -= Time.deltaTime;

            if (InputManager.I.GetAnyKeyDown())
            {
                // A key press zeroes the remaining time, so Close is reached in the same frame.
                displayDuration = 0.0f;
            }

            if (displayDuration <= 0.0f)
            {
                Close();
            }
        }

        protected override void OnOpen()
        {
            onOpenView?.Invoke();
        }

        protected override void OnFinish()
        {
            onFinishedView?.Invoke();
        }
        
        public void OnOpenView(Action action) => onOpenView = action;

        public void OnFinishedView(Action action) => onFinishedView = action;
    }
}
