/*
 * Wraps a flash effect. Flash sets its color and plays it count times over the given duration.
 * IsPlaying stays true until the effect's completion callback clears it or Stop clears it
 * directly.
 */
using Project.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Project.App.Adventure
{
    /// <summary>
    /// 白フラッシュの管理
    /// </summary>
    public sealed class FlashManager : MonoBehaviour
    {
        /// <summary>
        /// フェード画像
        /// </summary>
        [SerializeField]
        private FlashEffect flashEffect = default;

        /// <summary>
        /// 動作中
        /// </summary>
        public bool IsPlaying { get; private set; }

        /// <summary>
        /// フラッシュ
        /// </summary>
        public void Flash(int count, float duration, Color color)
        {
            IsPlaying = true;
            flashEffect.Color = color;
            flashEffect.Play(count, duration, () => IsPlaying = false);
        }

        /// <summary>
        /// フラッシュ
        /// </summary>
        public void Stop()
        {
            IsPlaying = false;
            flashEffect.Stop();
        }
    }
}
