/*
 * Letterboxes or pillarboxes one camera so its viewport keeps the aspect ratio of
 * GameConfig.ScreenSize. The viewport rect is computed in Awake. Update recomputes it only when
 * the window size differs from the cached screenSize, so frames with an unchanged window do no
 * work.
 */
using Project.Define;
using UnityEngine;

namespace Project.Component
{
    /// <summary>
    /// カメラのアスペクト比調整クラス
    /// </summary>
    public class CameraAspectAdjuster : MonoBehaviour
    {
        private void Awake()
        {
            UpdateAspect();
        }

        private void Update()
        {
            if (screenSize.x == Screen.width && screenSize.y == Screen.height)
            {
                return;
            }
            UpdateAspect();
        }

        private void UpdateAspect()
        {
            screenSize.x = Screen.width;
            screenSize.y = Screen.height;

            // target is the design ratio; a scale below 1 means the window is narrower than the
            // design.
            float target = GameConfig.ScreenSize.x / GameConfig.ScreenSize.y;

            float screen = (float)Screen.width / (float)Screen.height;

            float scale = screen / target;
            Rect rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

            // Example: a 16:9 design (1.778) in a 4:3 window (1.333) gives scale 0.75, so the
            // viewport is full width, 0.75 high and starts at y 0.125, leaving equal bars top and
            // bottom.
            if (1 > scale)
            {
                rect.x = 0;
                rect.y = (1.0f - scale) / 2.0f;
                rect.width = 1;
                rect.height = scale;
            }
            else
            {
                // Example: a 21:9 window (2.333) against 16:9 gives scale 1.3125, so width is
                // about 0.762 and x is about 0.119.
                float width = 1.0f / scale;
                rect.x = (1.0f - width) / 2.0f;
                rect.y = 0;
                rect.width = width;
                rect.height = 1;
            }
            gameCamera.rect = rect;
        }

        /// <summary>
        /// カメラ用のコンポーネント
        /// </summary>
        [SerializeField] private Camera gameCamera = default;

        /// <summary>
        /// 解像度
        /// </summary>
        private Vector2Int screenSize = new Vector2Int(0, 0);
    }
}
