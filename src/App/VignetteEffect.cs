/*
 * Darkens the frame with a vignette material, enabling the component only while the rate is
 * positive so the blit runs only then.
 */
using Framework;
using UnityEngine;

namespace Project.App
{
    /// <summary>
    /// ビネットエフェクト
    /// </summary>
    public sealed class VignetteEffect : MonoBehaviour
    {
        // マテリアル
        [SerializeField] private Material material = null;

        /// <summary>
        /// 適用割合(0 ~ 1)
        /// </summary>
        public float Rate
        {
            set
            {
                // The value goes to the shader as given, with no clamp to 0 to 1.
                material.SetFloat("_Rate", value);
                enabled = 0 < value;
            }
        }

        /// <summary>
        /// 起動時に呼ばれる
        /// </summary>
        private void Awake()
        {
            // Zero at startup leaves the effect off until a positive rate arrives.
            Rate = 0.0f;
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
