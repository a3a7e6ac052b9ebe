/*
 * Reads one axis through Unity's Input class. Named axes are tried in list order and the first
 * non-zero value wins. After that, a positive or negative KeyCode can stand in as a digital axis.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project.Common
{
    /// <summary>
    /// Unity用操作軸クラス
    /// </summary>
    public sealed class UnityAxis : BaseAxis
    {
        /// <summary>疑似的な軸として扱う入力切替を入れる</summary>
        private List<string> axisNameList = new List<string>();

        /// <summary>疑似的な軸として扱うキーコード</summary>
        private KeyCode positiveKeyCode;
        private KeyCode negativeKeyCode;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="axisNameList">入力切替</param>
        /// <param name="positiveKeyCode">キーコード</param>
        /// <param name="negativeKeyCode">キーコード</param>
        public UnityAxis(List<string> axisNameList,
                    KeyCode positiveKeyCode = KeyCode.None,
                    KeyCode negativeKeyCode = KeyCode.None)
        {
            // The passed list replaces the empty default and is kept by reference. Each name must
            // be an axis defined in Unity's input settings, or Input.GetAxis throws.
            this.axisNameList = axisNameList;
            this.positiveKeyCode = positiveKeyCode;
            this.negativeKeyCode = negativeKeyCode;
        }
       
        /// <summary>
        /// 軸情報の取得
        /// </summary>
        /// <returns>取得値</returns>
        public override float GetAxis()
        {
            foreach (var axisName in this.axisNameList)
            {
                var value = Input.GetAxis(axisName);
                // For example, with two axes reading 0 and -0.4, the loop returns -0.4.
                if (value != 0.0f) return value;
            }

            // When both keys are held, the positive key is checked first and 1.0f wins;
            // KeyCode.None turns that side off.
            if (this.positiveKeyCode != KeyCode.None && Input.GetKey(this.positiveKeyCode)) return 1.0f;
            if (this.negativeKeyCode != KeyCode.None && Input.GetKey(this.negativeKeyCode)) return -1.0f;

            return 0.0f;
        }
    }
}
