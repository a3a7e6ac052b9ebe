/*
 * Shrinks an Image uniformly so that its sprite's native size fits inside a root RectTransform,
 * and leaves the scale at 1 when the sprite already fits. AdjustImageScale applies the factor that
 * GetFixScale derives from the sprite and root rects.
 */
namespace Project.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// 親のRectTransformより大きい場合に、親のサイズをはみださないようにスケールを調整する
    /// </summary>
    public class ImageSizeFitter : MonoBehaviour
    {
        [SerializeField]
        private RectTransform root;

        /// <summary>
        /// 画像をRootにフィットした大きさに調整する
        /// </summary>
        public void AdjustImageScale()
        {
            var myRect = transform as RectTransform;
            var scale = GetFixScale();
            myRect.localScale = new Vector3(scale.x, scale.y, 1f);
        }

        /// <summary>
        /// フィットするスケールを取得
        /// </summary>
        /// <returns>フィットするスケール</returns>
        private Vector2 GetFixScale()
        {
            // Sizes come from the sprite's rect rather than the image's current scale, so calling
            // AdjustImageScale again yields the same scale.
            Image image = GetComponent<Image>();
            // フレームと画像の差分（マイナスの場合は画像のほうが大きい）
            var subW = root.rect.width - image.sprite.rect.width;
            var subH = root.rect.height - image.sprite.rect.height;
            Vector2 scale = new Vector2(1, 1);
            if (0 <= subW && 0 <= subH) return scale;   // 画像がフレームより小さい

            // The smaller ratio of root to sprite means the dimension that overflows more, and that one sets
            // the scale.
            if (root.rect.width / image.sprite.rect.width < root.rect.height / image.sprite.rect.height)
            {
                // (sprite - |overflow|) / sprite equals root / sprite; a 400x200 sprite in a
                // 300x250 root gives 0.75 from the width.
                scale.x = scale.y = (image.sprite.rect.width - Mathf.Abs(subW)) / image.sprite.rect.width;
            }
            else if (root.rect.height / image.sprite.rect.height < root.rect.width / image.sprite.rect.width)
            {
                scale.x = scale.y = (image.sprite.rect.height - Mathf.Abs(subH)) / image.sprite.rect.height;
            }
            else
            {
                // Equal ratios give the same factor either way, so the width is used.
                scale.x = scale.y = (image.sprite.rect.width - Mathf.Abs(subW)) / image.sprite.rect.width;
            }

            return scale;
        }
    }
}
