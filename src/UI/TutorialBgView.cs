/*
 * Tutorial background view that shows its bgObj on Awake. Callers can hide or show that object, or
 * reparent the whole view so it moves with a target.
 */
using Cysharp.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Project.UI
{
    /// <summary>
    /// チュートリアルの背景ビュー
    /// </summary>
    public sealed class TutorialBgView : BaseAnimationView<int>
    {
        [SerializeField]
        private GameObject bgObj;

        private void Awake()
        {
            Show();
        }

        /// <summary>
        /// 親を設定して一緒に移動できるようにする
        /// </summary>
        public void SetParent(Transform target)
        {
            // Passing false keeps the view's local position, rotation and scale, so it takes its
            // placement relative to the new parent.
            transform.SetParent(target, false);
        }

        /// <summary>
        /// 非表示
        /// </summary>
        public void Hide() => bgObj.SetActive(false);

        /// <summary>
        /// 表示
        /// </summary>
        public void Show() => bgObj.SetActive(true);

        /// <summary>
        /// Waits one frame before running the base close animation.
        /// </summary>
        protected override IEnumerator ProcCloseAnim()
        {
            yield return null;

            yield return base.ProcCloseAnim();
        }
    }
}
