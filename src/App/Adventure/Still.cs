/*
 * A single still image. Setup assigns the sprite, initialises the fader at alpha 0 and sets the
 * sorting layer; after that, FadeIn and FadeOut pass the call to the sprite fader with a
 * completion callback.
 */
using UnityEngine;

namespace Project.App.Adventure
{
    /// <summary>
    /// 立ち絵クラス
    /// </summary>
    public sealed class Still : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer spriteRenderer = default;

        [SerializeField]
        private Project.Component.SpriteRendererFader fader = default;

        /// <summary>
        /// フェード中かどうか
        /// </summary>
        public bool IsPlayingFade { get { return fader.IsPlaying; } }

        public void Setup(Sprite sprite, string layer)
        {
            spriteRenderer.sprite = sprite;
            // The fader is initialised before SetAlpha, so the still starts fully transparent and
            // only appears through FadeIn.
            fader.Init();
            fader.SetAlpha(0f);

            spriteRenderer.sortingLayerName = layer;
        }

        /// <summary>
        /// フェードイン
        /// </summary>
        public void FadeIn(float duration, System.Action onFinish)
        {
            fader.FadeIn(duration, onFinish);
        }

        /// <summary>
        /// フェードアウト
        /// </summary>
        public void FadeOut(float duration, System.Action onFinish)
        {
            fader.FadeOut(duration, onFinish);
        }
    }
}
