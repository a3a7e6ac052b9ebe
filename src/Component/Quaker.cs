/*
 * Produces a decaying random offset vector in QuakeVal for other code to read; this component
 * moves nothing itself. Quake restarts the shake. The coroutine updates QuakeVal once per frame
 * until duration has passed, then zeroes it and calls onComplete.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Project.Component
{
    /// <summary>
    /// 揺れ生成コンポーネント
    /// </summary>
    public sealed class Quaker : MonoBehaviour
    {

        /// <summary>
        /// 揺れ値
        /// </summary>
        public Vector3 QuakeVal { get; private set; }

        /// <summary>
        /// 揺れ処理
        /// </summary>
        public void Quake(float magnitude, float duration, Action onComplete = null)
        {
            // Stopping first keeps a single shake running; the interrupted shake's onComplete is
            // not called.
            Stop();
            
            coroutine = StartCoroutine(ProcQuake(magnitude, duration, onComplete));
        }

        /// <summary>
        /// 揺れ処理終了
        /// </summary>
        public void Stop()
        {
            if (null != coroutine)
            {
                StopCoroutine(coroutine);
            }

            QuakeVal = Vector3.zero;
        }

        /// <summary>
        /// 揺れ処理
        /// </summary>
        private IEnumerator ProcQuake(float magnitude, float duration, Action onComplete = null)
        {
            float elapsed = 0f;
            Vector3 val = Vector3.zero;

            while (elapsed < duration)
            {
                // Unscaled time keeps the shake running even when Time.timeScale is 0.
                elapsed += Time.unscaledDeltaTime;

                float rate = duration - elapsed;

                // Amplitude falls linearly as rate goes from nearly duration down to 0.
                // Random.Range with int arguments excludes the upper bound, so each axis factor is
                // one of -2, -1, 0 or 1.
                val.x = magnitude * rate * UnityEngine.Random.Range(-2, 2);
                val.y = magnitude * rate * UnityEngine.Random.Range(-2, 2);
                val.z = magnitude * rate * UnityEngine.Random.Range(-2, 2);
                QuakeVal = val;
                yield return null;
            }
            QuakeVal = Vector3.zero;

            // The handle is cleared before the callback, so a Quake started inside onComplete
            // keeps its own handle.
            coroutine = null;
            onComplete?.Invoke();
        }

        /// <summary>
        /// コルーチン
        /// </summary>
        private Coroutine coroutine;
    }
}
