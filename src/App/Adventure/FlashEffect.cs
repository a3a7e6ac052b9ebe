/*
 * Flashes an image count times, each flash jumping to full alpha and fading linearly to zero over
 * duration seconds, then calls onFinish.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Project.App.Adventure
{
    public sealed class FlashEffect : MonoBehaviour
    {
        [SerializeField] private Image image;

        public Color Color
        {
            set => image.color = value;
        }

        private Coroutine coroutine;

        public void Play(int count, float duration, Action onFinish)
        {
            // A running flash is cancelled and alpha zeroed first; the cancelled flash's onFinish
            // never runs.
            Stop();
            coroutine = StartCoroutine(ProcFlash(count, duration, onFinish));
        }

        public void Stop()
        {
            SetAlpha(0.0f);

            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
        }

        private void SetAlpha(float alpha)
        {
            Color color = image.color;
            color.a = alpha;
            image.color = color;
        }

        private IEnumerator ProcFlash(int count, float duration, Action onFinish)
        {
            float elapsed = 0.0f;

            // When count is 0 or less, onFinish runs inside the Play call.
            for (int i = 0; i < count; i++)
            {
                SetAlpha(1.0f);
                elapsed = 0.0f;

                while (elapsed < duration)
                {
                    elapsed += Time.deltaTime;
                    // For example, with duration 0.5 and 0.1 s elapsed, alpha is 0.8. When
                    // timeScale is 0, the fade holds.
                    SetAlpha(1.0f - elapsed / duration);
                    yield return null;
                }

                SetAlpha(0.0f);
            }

            coroutine = null;
            onFinish?.Invoke();
        }
    }
}
