/*
 * Returns the index of the list entry nearest to a point by a linear scan over squared distances,
 * which rank the same as real distances without a square root.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project.Utility
{
    /// <summary>
    /// オブジェクト探し
    /// </summary>
    public sealed class ObjectSearch
    {
        /// <summary>
        /// 指定地点から最も近いオブジェクトを見つける
        /// </summary>
        /// <param name="targetList">オブジェクトのリスト</param>
        /// <param name="pos">指定地点</param>
        /// <returns>objectのリスト内の番号</returns>
        public static int SearchNearObjectFromPos(List<GameObject> targetList, Vector3 pos)
        {
            // 初定義
            float distance = float.MaxValue;
            Vector3 diff = Vector3.zero;
            // Stays 0 when the list is empty or every entry is null, the same result as entry 0
            // being nearest.
            int objNo = 0;

            for (var i = 0; i < targetList.Count; i++)
            {
                // Unity's null comparison also skips destroyed objects.
                if (targetList[i] == null)
                {
                    continue;
                }
                // 増分
                diff = targetList[i].transform.position - pos;

                // 増分を足して全距離算出
                var currentDistance = diff.sqrMagnitude;

                // 距離が近ければ
                if (currentDistance < distance)
                {
                    // オブジェクトナンバーを
                    objNo = i;
                    // 距離を更新
                    distance = currentDistance;
                }
            }
            // Ties keep the earliest index because the comparison is strict.
            return objNo;
        }
    }
}
