/*
 * Tutorial sprite mask helper. It can switch its whole object or just the mask child on and off,
 * and it can place the mask to match a target transform's position, rotation and scale. Only
 * maskObj's transform is moved; the component's own transform is left as is.
 */
using UnityEngine;

namespace Project.UI
{
    /// <summary>
    /// チュートリアルのスプライトマスクビュー
    /// </summary>
    public sealed class TutorialSpriteMaskView : MonoBehaviour
    {
        [SerializeField]
        private GameObject maskObj;

        /// <summary>
        /// 活性化するか
        /// </summary>
        public void SetActive(bool isActive)
        {
            // Switches the whole component object, while SetActiveMask below toggles only the mask
            // child.
            gameObject.SetActive(isActive);
        }

        /// <summary>
        /// マスクの活性化
        /// </summary>
        public void SetActiveMask(bool isActive)
        {
            maskObj.SetActive(isActive);
        }

        /// <summary>
        /// マスクを映したいTransformを代入する
        /// </summary>
        public void SetMaskTransform(Transform trans)
        {
            // Copies world position and world Euler angles but the target's local scale, so under
            // a scaled parent the mask size matches the local value only.
            SetPos(trans.position);
            SetEulerAngle(trans.eulerAngles);
            SetScale(trans.localScale);
        }

        /// <summary>
        /// マスクの座標を設定する
        /// </summary>
        public void SetPos(Vector3 pos)
        {
            maskObj.transform.position = pos;
        }

        /// <summary>
        /// マスクのEulerAngelを設定する
        /// </summary>
        public void SetEulerAngle(Vector3 angle)
        {
            maskObj.transform.eulerAngles = angle;
        }

        /// <summary>
        /// マスクのScaleを設定する
        /// </summary>
        public void SetScale(Vector3 scale)
        {
            maskObj.transform.localScale = scale;
        }
    }
}
