/*
 * Shows a name and a description in two text fields and fades the panel in. Open cancels any
 * running fade, hides the canvas and starts a coroutine that waits disappearDuration and then
 * raises alpha to 1 over fadeDuration. Close cancels the fade and leaves the panel hidden. Both
 * share the one coroutine handle, so only one fade runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// キャラ選択画面 キャラデータ表示用
    /// </summary>
    public class CardDetailView : MonoBehaviour
    {
        [SerializeField]
        private float disappearDuration;

        [SerializeField]
        private float fadeDuration;

        [SerializeField]
        private CanvasGroup canvas;

        [SerializeField]
        protected Text nameText;

        [SerializeField]
        protected Text descriptText;

        private Coroutine coroutine = null;

        /// <summary>
        /// カードのステータスをView上で操作
        /// </summary>
        public void ApplyParam(string name, string descript)
        {
            nameText.text = name;
            descriptText.text = descript;
        }

        // viewの表示
        public void Open()
        {
            if (coroutine != null)
            {
                this.StopCoroutine(coroutine);
                coroutine = null;
            }

            canvas.alpha = 0.0f;

            // Unity cannot start a coroutine on an inactive GameObject, so an inactive view stays
            // at alpha 0 with no fade pending.
            if (!gameObject.activeSelf) return;

            coroutine = StartCoroutine(ProcOpen());
        }

        // viewの非表示
        public void Close()
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }

            canvas.alpha = 0.0f;
        }

        // 表示までの処理
        private IEnumerator ProcOpen()
        {
            canvas.alpha = 0.0f;

            float elapsed = 0.0f;

            // 隠してから出るまで待ってから、表示
            while (elapsed < disappearDuration)
            {
                // Unscaled time keeps the delay and the fade running even while Time.timeScale is
                // 0.
                elapsed += Time.unscaledDeltaTime;
                yield return null;
            }

            elapsed = 0.0f;

            while (elapsed < fadeDuration)
            {
                elapsed += Time.unscaledDeltaTime;

                // Mathf.Lerp clamps its fraction to 0..1, so with fadeDuration 0.3 and elapsed
                // 0.15 alpha is 0.5, and an overshoot stays at 1.
                canvas.alpha = Mathf.Lerp(0.0f, 1.0f, elapsed / fadeDuration);

                yield return null;
            }

            // Sets the exact end value. With fadeDuration 0 the loop never runs, and the division
            // is skipped.
            canvas.alpha = 1.0f;
        }
    }
}
