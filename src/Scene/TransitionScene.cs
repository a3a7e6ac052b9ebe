/*
 * Switches between a single-colour and an animated screen transition and registers the chosen one
 * with SceneManager. Other scenes then fade through SceneManager.I.Transition.
 */
using UnityEngine;
using Framework;
using Project.UI;

namespace Project.Scene
{
    /// <summary>
    /// 演出シーン
    /// </summary>
    public sealed class TransitionScene : SubScene
    {
        public override BaseScene.SceneID ID => SceneID.Transition;

        public enum TransitionType
        {
            SingleColor = 0, // 単色トランジション
            Animation = 1, // アニメーションタイプトランジション
        }

        [SerializeField] private SingleColorTransition singleColorTransition = default;
        public SingleColorTransition SingleColorTransition => singleColorTransition;
        [SerializeField] private AnimationTransition animationTransition = default;

        /// <summary>
        /// Null until the first ChangeTransition call.
        /// </summary>
        private ITransition currentTransition = null;

        /// <summary>
        /// トランジションを変更する
        /// </summary>
        public void ChangeTransition(TransitionType type)
        {
            // The previous transition is kept to detect an unchanged type and to carry its active
            // state over.
            var lastTransition = currentTransition;

            switch (type)
            {
                case TransitionType.SingleColor:
                    currentTransition = singleColorTransition;
                    // Only the transition that was not chosen is deactivated, and this happens
                    // even when the type does not change. The chosen one's GameObject is not
                    // activated here.
                    animationTransition.gameObject.SetActive(false);
                    break;

                case TransitionType.Animation:
                    currentTransition = animationTransition;
                    singleColorTransition.gameObject.SetActive(false);
                    break;
            }

            // トランジションタイプが変わらない場合何もしない
            if (lastTransition == currentTransition) return;

            if (lastTransition != null)
            {
                // Copies IsActive from the old transition onto the new one. On the first call
                // lastTransition is null, so nothing is copied.
                currentTransition.SetActive(lastTransition.IsActive);
            }

            SceneManager.I.SetTransition(currentTransition);
        }
    }
}
