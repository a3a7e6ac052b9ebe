/*
 * Blurs the rendered frame through a material: the Blur setter stores the amount and switches the
 * component on or off, and OnRenderImage blits each frame through the material while it is
 * enabled.
 */
using Framework;
using UnityEngine;

namespace Project.App
{
    /// <summary>
    /// ブラーエフェクト
    /// </summary>
    public sealed class BlurEffect : MonoBehaviour
    {
        // マテリアル
        [SerializeField] private Material material = null;

        /// <summary>
        /// ぼかしの割合(0 ~ 1)
        /// </summary>
        public float Blur
        {
            set
            {
                // Out-of-range input is clamped before it reaches the shader; for example, 2 is
                // stored as 1 and -0.5 as 0.
                material.SetFloat("_BlurValue", Mathf.Clamp01(value));
                // Zero or less disables the component, so Unity stops calling OnRenderImage and
                // the frame passes through untouched.
                enabled = 0 < value;
            }
        }

        /// <summary>
        /// 起動時に呼ばれる
        /// </summary>
        private void Awake()
        {
            Blur = 0.0f;
        }

        /// <summary>
        /// シーンの描画完了時に呼ばれる
        /// </summary>
        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            Graphics.Blit(source, destination, material);
        }
    }
}
