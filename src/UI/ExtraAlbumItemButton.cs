using Framework;
using Project.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// おまけモード ボタン
    /// </summary>
    public sealed class ExtraAlbumItemButton : ExtraItemButton
    {
        /// <summary>
        /// サムネイル
        /// </summary>
        [SerializeField]
        private Image thumbnailImage = default;
        
        /// <summary>
        /// 選択フレーム
        /// </summary>
        [SerializeField]
        private GameObject selectFrame = null;

        /// <summary>
        /// 選択状態をセットする.
        /// </summary>
        /// <param name="isSelect">選択しているか？</param>
        public override void SetSelectState(bool isSelect)
        {
            // The base call sets the title and image colors first; then the frame is shown only
            // while selected.
            base.SetSelectState(isSelect);

            selectFrame.SetActive(isSelect);
        }
        
        /// <summary>
        /// サムネイルを貼り付ける
        /// </summary>
        /// <param name="sprite"></param>
        public void AttachThumbnail(Sprite sprite)
        {
            // The sprite is assigned as given; a null sprite clears the thumbnail.
            thumbnailImage.sprite = sprite;
        }
    }
}
