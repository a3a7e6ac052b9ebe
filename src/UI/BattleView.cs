/*
 * A battle screen view whose background image can be greyed out and is shown at its normal colour
 * after OnInit.
 */
using Project.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI {
    /// <summary>
    /// バトルのView
    /// </summary>
    public sealed class BattleView : BaseAnimationView<int> {
        [SerializeField]
        private Image bgImage;

        protected override void OnInit() {
            BlackOut(false);
        }

        public void BlackOut(bool isBlackOut) {
            // The Image colour tints the sprite, so gray darkens it and white shows it unchanged.
            bgImage.color = isBlackOut ? Color.gray : Color.white;
        }
    }
}
