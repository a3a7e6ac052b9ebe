/*
 * Computes positions and tilt angles that spread cards along an arc, placing card idx of max
 * evenly across fanCenterAngle degrees centred on straight up. The direction vector is scaled
 * component-wise by fanSetOffset, which sets the arc's width and height.
 */
using UnityEngine;

namespace Project.UI
{
    public sealed class FanLayout : MonoBehaviour
    {
        //各カード間の角度（単位は度）
        //カード２枚    : 75 度
        //カード３枚    : 37.5 度
        //カード４枚    : 25 度
        //カード５枚    : 18.75 度
        //カード６枚  　: 15 度

        [SerializeField] private float fanCenterAngle = 75f;   //円弧の角度（単位は度）
        
        [SerializeField] private Transform root = null;
        [SerializeField] private Vector2 fanSetOffset = Vector2.zero;//円弧の位置
        [SerializeField] private float angleCorrectVal = 0.125f;
        
        public Transform Root => root;
        public Vector3 FanSetOffset => fanSetOffset;

        public void SetFanSetOffset(Vector2 offset)
        {
            fanSetOffset = offset;
        }

        /// <summary>
        /// Example with 75 degrees and max 3: idx 0 sits at -37.5 degrees, at roughly (-0.61, 0.79)
        /// times fanSetOffset, tilted 4.6875; idx 1 sits at the top, untilted. A max of 0 or 1
        /// returns (0, fanSetOffset.y) with no tilt and avoids dividing by zero.
        /// </summary>
        public (Vector3 pos, float angle) GetPosAndAngle(int idx, int max)
        {
            if (max <= 1)
            {
                return (new Vector2(Mathf.Sin(0), Mathf.Cos(0)) * fanSetOffset, 0);
            }
            
            //円弧の始点と終点を求める
            float angleRad = fanCenterAngle / (max - 1) * idx * Mathf.Deg2Rad;//現在のカードの角度を求める
            angleRad -= (fanCenterAngle / 2) * Mathf.Deg2Rad; //始点から終点の度に変更する
            Vector2 pos = new Vector2( Mathf.Sin( angleRad ), Mathf.Cos( angleRad ) ) * fanSetOffset;//方向ベクトルに座標をかけ合わせて座標を求める
            // Tilt is opposite in sign to the arc angle and scaled down by angleCorrectVal.
            float angle = angleRad * Mathf.Rad2Deg * -1.0f * angleCorrectVal;
            return (new Vector3(pos.x, pos.y, 0), angle);
        }
    }
}
