/*
 * Holds one set of still images under a root transform, shows one page at a time, and applies zoom
 * and pan to the root. SetZoomRate stores the scale that Move then uses to clamp panning. This
 * keeps the offset within the margin the current zoom creates.
 */
using System.Collections.Generic;
using Framework;
using Project.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// エピローグ用一枚絵セットのView
    /// </summary>
    public sealed class ExtraStillSet : MonoBehaviour
    {
        /// <summary>
        /// ルートオブジェクト
        /// </summary>
        [SerializeField] private Transform root = null;

        /// <summary>
        /// 一枚絵
        /// </summary>
        [SerializeField] private Image[] stillImageList;

        /// <summary>
        /// 一枚の最大ページ数
        /// </summary>
        public int PageMax => stillImageList.Length;

        /// <summary>
        /// 拡大率初期値
        /// </summary>
        private float scale = 1.0f;

        public void ApplyRID(List<int> ridList)
        {
            // Sprites are assigned by position: ridList must not have more entries than
            // stillImageList, and a shorter list leaves the remaining images as they were.
            for (int i = 0; i < ridList.Count; i++)
            {
                stillImageList[i].sprite = SingletonMonoBehaviour<AssetLoader>.I.GetSprite(ridList[i]);
            }
        }

        /// <summary>
        /// ページ数を変更する
        /// </summary>
        /// <param name="page"></param>
        public void SetPage(int page)
        {
            for (int i = 0; i < stillImageList.Length; i++)
            {
                // Pages are one-based, so page 1 shows image 0; a page outside 1..PageMax hides
                // every image.
                stillImageList[i].gameObject.SetActive(i == page - 1);
            }
        }

        /// <summary>
        /// ズーム率を設定する
        /// </summary>
        /// <param name="rate"></param>
        public void SetZoomRate(float rate)
        {
            scale = rate;
            root.transform.localScale = new Vector3(rate, rate, 1.0f);
            // Re-clamps the current offset for the new scale; at rate 1 the allowed range is zero,
            // so the root snaps back to the origin.
            Move(Vector2.zero);
        }

        /// <summary>
        /// 移動させる
        /// </summary>
        /// <param name="vec"></param>
        public void Move(Vector2 vec)
        {
            var pos = root.transform.localPosition;
            pos.x += vec.x;
            pos.y += vec.y;

            var rectTransform     = root.transform as RectTransform;
            var baseSize          = rectTransform.sizeDelta;
            // For example, sizeDelta 1000x600 at scale 2 gives maxMove 500x300, so x is kept
            // within -500..500 and y within -300..300.
            var maxMove           = baseSize - baseSize / scale;
            if (pos.x < -maxMove.x)
            {
                pos.x = -maxMove.x;
            }
            else if (maxMove.x < pos.x)
            {
                pos.x = maxMove.x;
            }

            if (pos.y < -maxMove.y)
            {
                pos.y = -maxMove.y;
            }
            else if (maxMove.y < pos.y)
            {
                pos.y = maxMove.y;
            }

            root.transform.localPosition = pos;
        }
    }
}
