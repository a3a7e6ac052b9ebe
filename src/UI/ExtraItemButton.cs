/*
 * Base button for the extras screens: on a selection change it runs SelectableButton's state
 * transition and, unless recoloring is disabled, colors the title and listed images white when
 * selected and black otherwise. It also toggles an optional icon and fills the title from
 * TextManager by text ID.
 */
using Framework;
using Project.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// おまけモード ボタン基底
    /// </summary>
    public class ExtraItemButton : SelectableButton
    {
        /// <summary>
        /// テキスト
        /// </summary>
        [SerializeField]
        private Text titleText = default;

        /// <summary>
        /// アイコン
        /// </summary>
        [SerializeField]
        private Image iconImage = null;
        
        /// <summary>
        /// 文字のカラーチェンジ有効かどうか
        /// </summary>
        [SerializeField]
        private bool enableColorChange = true;
        
        /// <summary>
        /// 色を変更する画像リスト
        /// </summary>
        [SerializeField]
        private Image[] colorChangeImageList = null;

        /// <summary>
        /// 選択状態をセットする.
        /// </summary>
        /// <param name="isSelect">選択しているか？</param>
        public override void SetSelectState(bool isSelect)
        {
            // The base state transition runs even when recoloring is turned off.
            base.SetSelectState(isSelect);

            // 色を変えるのが無効の時はそもそも変えない
            if (enableColorChange == false)
            {
                return;
            }

            var color = isSelect ? Color.white : Color.black;

            if(titleText != null)
            {
                titleText.color = color;
            }
            // Every listed image gets the same color as the title.
            foreach(var image in colorChangeImageList)
            {
                image.color = color;
            }
        }

        /// <summary>
        /// アイコンをセットする
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActiveIcon(bool isActive)
        {
            // iconImage is optional; without it the call does nothing.
            if(iconImage == null)
            {
                return;
            }

            iconImage.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// テキストを反映させる
        /// </summary>
        /// <param name="textId"></param>
        public void ApplyTextID(int textId)
        {
            // The title text is looked up by textId through TextManager, using the Common font
            // type.
            TextManager.I.AttachText(titleText, textId, TextManager.FontType.Common);
        }
    }
}
