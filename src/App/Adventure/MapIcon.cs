using UnityEngine;

namespace Project.App.Adventure
{
    /// <summary>
    /// Mapアイコン
    /// </summary>
    public sealed class MapIcon : MonoBehaviour
    {
        /// <summary>
        /// アニメーター
        /// </summary>
        [SerializeField]
        private Animator animator = default;

        /// <summary>
        /// アイコン点灯設定
        /// </summary>
        public void SetOn(bool isOn)
        {
            // Needs an Animator parameter named "IsOn" on the controller.
            animator.SetBool("IsOn", isOn);
        }
    }
}
