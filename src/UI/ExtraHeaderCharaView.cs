/*
 * Header button for choosing a character on the extra screens; a click reports the button's idx to
 * the registered callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// おまけ要素の選択対象キャラのボタン
    /// </summary>
    public sealed class ExtraHeaderCharaView : MonoBehaviour
    {
        /// <summary>
        /// 自身を識別するための番号
        /// </summary>
        public int idx;
        
        /// <summary>
        /// ボタン.
        /// （タップ位置判定として使用）
        /// </summary>
        [SerializeField] private Button button;

        public void OnClickButton(Action<int> action)
        {
            // idx is read when the button is clicked, so a later change to it is what gets
            // reported.
            button.onClick.AddListener(() => action?.Invoke(idx));
        }
    }
}
