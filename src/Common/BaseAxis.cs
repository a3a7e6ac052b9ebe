using UnityEngine;

namespace Project.Common
{
    /// <summary>
    /// 操作軸の基底クラス
    /// </summary>
    public abstract class BaseAxis
    {
        /// <summary>
        /// 軸情報の取得
        /// </summary>
        /// <returns>取得値</returns>
        public abstract float GetAxis();
    }
}
