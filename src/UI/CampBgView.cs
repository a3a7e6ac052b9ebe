/*
 * Controls the camp screen's book background: OnInit makes it transparent, and OpenBook fades its
 * alpha from 0 to 1 over openAnimeDuration seconds in a coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI {
    /// <summary>
    /// 陣地画面の背景
    /// </summary>
    public sealed class CampBgView : BaseAnimationView<int> {
        /// <summary>
        /// 本の背景画像
        /// </summary>
        [SerializeField]
        private Image bookBgImage;

        /// <summary>
        /// 本が開くアニメーションの秒数
        /// </summary>
        [SerializeField]
        private float openAnimeDuration = 0.5f;

        protected override void OnInit() {
            SetBookBgAlpha(0);
        }

        /// <summary>
        /// 本を開く
        /// </summary>
        public void OpenBook() {
            // Each call starts a new coroutine without stopping one that is already running.
            StartCoroutine(ProcOpenBook());
        }

        /// <summary>
        /// 本を開く演出
        /// </summary>
        private IEnumerator ProcOpenBook() {
            //初期化
            SetBookBgAlpha(0);

            //フェードイン
            var elapsed = 0.0f;
            while (elapsed < openAnimeDuration) {
                // Scaled Time.deltaTime is used here, so a time scale of zero holds the fade in
                // place.
                elapsed += Time.deltaTime;
                // For example, 0.25 seconds into a 0.5-second fade the alpha is 0.5.
                SetBookBgAlpha(elapsed / openAnimeDuration);
                yield return null;
            }
            // The alpha is set to exactly 1 after the loop, since the last frame may stop below
            // it.
            SetBookBgAlpha(1);
        }

        /// <summary>
        /// 本のアルファ値を設定
        /// </summary>
        private void SetBookBgAlpha(float alpha) {
            // Only the alpha channel changes; the image's RGB is kept.
            var color = bookBgImage.color;
            color.a = alpha;
            bookBgImage.color = color;
        }
    }
}
