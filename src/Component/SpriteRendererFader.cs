using System;
using System.Collections;
using UnityEngine;
using System.Linq;

namespace Project.Component
{
    /// <summary>
    /// SpriteRendererフェードコンポーネント
    /// </summary>
    public sealed class SpriteRendererFader : MonoBehaviour
    {
        /// <summary>
        /// 再生中かどうか
        /// </summary>
        public bool IsPlaying { get; private set; }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
            if (null == targetRoot)
            {
                return;
            }

            // The root's own renderers are collected, then all children, including inactive ones;
            // this call must run before any fade changes anything.
            var parent = targetRoot.GetComponents<SpriteRenderer>();
            var child = targetRoot.GetComponentsInChildren<SpriteRenderer>(true);
            spriteRendererList = parent.Concat(child).ToArray();
        }

        /// <summary>
        /// フェードイン
        /// </summary>
        /// <param name="duration">時間</param>
        /// <param name="onFinish">完了時に呼びたい処理</param>
        public void FadeIn(float duration, Action onFinish)
        {
            // A running fade is stopped without calling its finish callback and leaves IsPlaying
            // true until the new fade ends.
            if (null != coroutine)
            {
                StopCoroutine(coroutine);
            }

            coroutine = StartCoroutine(ProcFade(0, 1, duration, onFinish));
        }

        /// <summary>
        /// フェードアウト
        /// </summary>
        /// <param name="duration">時間</param>
        /// <param name="onFinish">完了時に呼びたい処理</param>
        public void FadeOut(float duration, Action onFinish)
        {
            if (null != coroutine)
            {
                StopCoroutine(coroutine);
            }

            coroutine = StartCoroutine(ProcFade(1, 0, duration, onFinish));
        }

        /// <summary>
        /// αを指定
        /// </summary>
        /// <param name="alpha">透明度</param>
        public void SetAlpha(float alpha)
        {
            if (null == spriteRendererList)
            {
                return;
            }

            foreach (var sprite in spriteRendererList)
            {
                var col = sprite.color;
                col.a = alpha;
                sprite.color = col;
            }
        }

        /// <summary>
        /// フェードメイン処理
        /// </summary>
        /// <param name="from">開始値</param>
        /// <param name="to">終了値</param>
        /// <param name="duration">フェードさせたい時間</param>
        /// <param name="onFinish">フェード完了時に呼ばれる処理</param>
        private IEnumerator ProcFade(float from, float to, float duration, Action onFinish)
        {
            IsPlaying = true;

            float elapsed = 0f;
            while (elapsed < duration)
            {
                // Scaled time is used, so the fade pauses when the time scale is 0.
                elapsed += Time.deltaTime;
                var progress = elapsed / duration;
                // Progress may pass 1 on the last frame, so the final value is set again after the
                // loop.
                SetAlpha(Mathf.Lerp(from, to, progress));
                yield return null;
            }

            SetAlpha(to);

            IsPlaying = false;

            // The handle is cleared before the callback, so a fade started from inside it keeps
            // its handle and a later call stops it.
            coroutine = null;

            onFinish?.Invoke();
        }

        [SerializeField]
        private Transform targetRoot;

        /// <summary>
        /// スプライトレンダラー
        /// </summary>
        private SpriteRenderer[] spriteRendererList;

        /// <summary>
        /// フェードコルーチン
        /// </summary>
        private Coroutine coroutine;
    }
}
