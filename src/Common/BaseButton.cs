/*
 * Abstract per-frame button: Update refreshes state, and the three queries report held, pressed
 * and released.
 */
using UnityEngine;

namespace Project.Common
{
    /// <summary>
    /// 入力ボタンの基底クラス
    /// </summary>
    public abstract class BaseButton
    {

        public abstract void Update();

        public abstract bool GetKey();
        public abstract bool GetKeyDown();
        public abstract bool GetKeyUp();


    }
}
