/*
 * Tints the rendered frame sepia through a material, and switches the component on only while the
 * rate is positive so that OnRenderImage is skipped otherwise.
 */
using Framework;
using UnityEngine;

namespace Project.App
{
    /// <summary>
    /// セピアエフェクト
    /// </summary>
    public sealed class SepiaEffect : MonoBehaviour
    {
        //マテリアル
        [SerializeField] private Material material = null;

        /// <summary>
        /// 適用割合(0 ~ 1)
        /// </summary>
        public float Rate
        {
            set
            {
                // The rate is passed to the shader as given; nothing here clamps it to 0 to 1.
                material.SetFloat("_Rate", value);
                enabled = 0 < value;
            }
        }

        /// <summary>
        /// 起動時に呼ばれる
        /// </summary>
        private void Awake()
        {
            // Starting at zero keeps the effect off until a caller sets a positive rate.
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
