/*
 * Fades a view in on open and out on close by driving its CanvasGroup alpha. OnInit starts the
 * view hidden at alpha 0, and both animation hooks run the same linear fade coroutine, so each
 * open or close takes about fadeDuration seconds.
 */
using System.Collections;
using UnityEngine;

namespace Project.UI
{
    /// <summary>
    /// フェードさせるベースView
    /// </summary>
    public abstract class BaseFadeView<TParam> : Framework.BaseView<TParam>
    {
        [SerializeField] private float fadeDuration = 0.2f;

        protected override void OnInit()
        {
            canvasGroup.alpha = 0f;
        }

        protected override IEnumerator ProcOpenAnim()
        {
            yield return StartCoroutine(ProcFade(0f, 1f));
        }

        protected override IEnumerator ProcCloseAnim()
        {
            yield return StartCoroutine(ProcFade(1f, 0f));
        }

        private IEnumerator ProcFade(float from, float to)
        {
            var elapsed = 0f;
            canvasGroup.alpha = from;
            while (elapsed < fadeDuration)
            {
                elapsed += Time.deltaTime;
                // On the last frame elapsed can pass fadeDuration, so this ratio can exceed 1;
                // Mathf.Lerp clamps it, which keeps alpha between from and to.
                var a = elapsed / fadeDuration;
                canvasGroup.alpha = Mathf.Lerp(from, to, a);
                yield return new WaitForEndOfFrame();
            }
            // Sets the target directly when the duration is zero or less and the loop never runs.
            canvasGroup.alpha = to;
        }
    }
}
