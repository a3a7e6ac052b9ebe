/*
 * Runs full-screen transitions by animating a _Threshold float on a per-instance copy of the fade
 * image's material, with a mask texture from the transition master data shaping the wipe. FadeIn
 * drives the threshold from 1 to 0 and FadeOut from 0 to 1 over the given duration. A new fade
 * stops the running one, and IsPlaying stays true until the coroutine finishes.
 */
using Project.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Project.App.Adventure
{
    /// <summary>
    /// フェーダーの管理
    /// </summary>
    public sealed class FadeManager : MonoBehaviour
    {
        /// <summary>
        /// フェード画像
        /// </summary>
        [SerializeField]
        private Image fadeImage = default;

        /// <summary>
        /// 動作中
        /// </summary>
        public bool IsPlaying { get; private set; }

        Coroutine coroutine;

        private void Awake()
        {
            // Copying the material keeps SetFloat and SetTexture from changing the shared material
            // asset used by other images. Threshold 0 is the starting state.
            fadeImage.material = new Material(fadeImage.material);
            SetThreshold(0f);
        }

        /// <summary>
        /// フェードイン
        /// </summary>
        public void FadeIn(int id, float duration, Color color)
        {
            AttachTransitionTexture(id, true);

            if (coroutine != null)
                StopCoroutine(coroutine);

            fadeImage.color = color;
            // Starts at 1 whatever the current threshold is, e.g. a FadeIn called halfway through
            // a FadeOut jumps from 0.5 back to 1.
            coroutine = StartCoroutine(ProcFade(1f, 0f, duration));
        }

        /// <summary>
        /// フェードアウト
        /// </summary>
        public void FadeOut(int id, float duration, Color color)
        {
            AttachTransitionTexture(id, false);

            if (coroutine != null)
                StopCoroutine(coroutine);

            fadeImage.color = color;
            coroutine = StartCoroutine(ProcFade(0f, 1f, duration));
        }

        /// <summary>
        /// しきい値の設定
        /// </summary>
        void SetThreshold(float threshold)
        {
            fadeImage.material.SetFloat("_Threshold", threshold);
        }

        /// <summary>
        /// トランジションテクスチャの参照
        /// </summary>
        void AttachTransitionTexture(int transitionId, bool isFadeIn)
        {
            Texture tex = null;
            var transitionData = DataManager.I.MasterAdventureTransition.Get(transitionId);
            // An unknown transition id leaves tex null, so the mask texture is cleared rather than
            // left over from the previous fade.
            if (transitionData != null)
                tex = AssetLoader.I.GetAsset<Texture2D>(isFadeIn ? transitionData.FadeInTextureRID : transitionData.FadeOutTextureRID);

            fadeImage.material.SetTexture("_MaskTex", tex);
        }

        /// <summary>
        /// A duration of 0 or less skips the loop and sets the final threshold at once.
        /// </summary>
        IEnumerator ProcFade(float from, float to, float duration)
        {
            IsPlaying = true;
            var elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                var t = elapsed / duration;

                SetThreshold(Mathf.Lerp(from, to, t));
                yield return null;
            }

            SetThreshold(to);
            coroutine = null;
            IsPlaying = false;
        }
    }
}
