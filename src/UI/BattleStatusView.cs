/*
 * Draws a team-coloured life gauge, with an optional number, that follows a world-space target on
 * screen. Setup picks the colour and stores the target. SetLife updates the fill ratio and text.
 * Each LateUpdate maps the target's world position through the main camera to the screen, then
 * into the UI camera's space, and flattens the local depth.
 */
using Framework;
using Project.App.Battle;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI {
    /// <summary>
    /// バトル中のステータスUI
    /// </summary>
    public class BattleStatusView : MonoBehaviour {
        /// <summary>
        /// プレイヤー側の色
        /// </summary>
        [SerializeField]
        private Color playerTeamColor;

        /// <summary>
        /// 敵側の色
        /// </summary>
        [SerializeField]
        private Color enemyTeamColor;

        /// <summary>
        /// ゲージの画像
        /// </summary>
        [SerializeField]
        private Image gaugeImage;

        /// <summary>
        /// 残り体力テキスト
        /// </summary>
        [SerializeField]
        private Text remainLifeText;

        /// <summary>
        /// メインカメラ
        /// </summary>
        [SerializeField]
        private Camera mainCamera;

        /// <summary>
        /// UIカメラ
        /// </summary>
        [SerializeField]
        private Camera uiCamera;

        /// <summary>
        /// ターゲット
        /// </summary>
        private Transform target;

        /// <summary>
        /// 設定
        /// </summary>
        public void Setup(TeamType teamType, Transform target) {
            // Any team other than Player gets the enemy colour.
            gaugeImage.color = (teamType == TeamType.Player) ? playerTeamColor : enemyTeamColor;
            this.target = target;
        }

        /// <summary>
        /// ステータスを設定
        /// </summary>
        public void SetLife(int life, int lifeMax) {
            // The float casts avoid integer division. For example, life 30 and lifeMax 120 give a
            // fill of 0.25 instead of 0.
            gaugeImage.fillAmount = (float)life / (float)lifeMax;
            // The number is optional; the gauge is still updated when no text is assigned.
            if (remainLifeText == null) {
                return;
            }
            remainLifeText.text = life.ToString();
        }

        /// <summary>
        /// 位置を更新
        /// </summary>
        private void LateUpdate() {
            // No tracking happens until Setup has supplied a target and both cameras are assigned.
            if (mainCamera == null || uiCamera == null || target == null) {
                return;
            }

            // The world point goes to screen pixels through the main camera and then back into
            // world space through the UI camera.
            var screenPos = mainCamera.WorldToScreenPoint(target.position);
            var pos = uiCamera.ScreenToWorldPoint(screenPos);

            transform.position = pos;
            // The local z is zeroed after the world placement so the view stays on its canvas
            // plane despite the depth carried by the screen point.
            var localPos = transform.localPosition;
            localPos.z = 0.0f;
            transform.localPosition = localPos;
        }
    }
}
