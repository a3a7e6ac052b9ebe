using UnityEngine;
using UnityEngine.UI;
using Framework;
using Project.Common;
using Project.Define;

namespace Project.UI
{
    /// <summary>
    /// デバッグテキストボタン.
    /// </summary>
    public sealed class DebugTextButton : MonoBehaviour
    {
        /// <summary>
        /// テキスト
        /// </summary>
        [SerializeField]
        private Text text = null;
        
        /// <summary>
        /// テキストをセットする
        /// </summary>
        /// <param name="text">セットする文字列</param>
        public void SetText(string text)
        {
            // The serialized text field must be assigned in the inspector, or this throws.
            this.text.text = text;
        }
    }
}
