/*
 * Letterboxes the game screen inside its canvas. Every frame, Update compares the canvas size with
 * the last size seen, and only when it has changed does it compare aspect ratios. A wider canvas
 * shows the left and right frames, each half the spare width. Otherwise the top and bottom frames
 * show, each half the spare height. Awake destroys the touchBlock object at startup.
 */
using UnityEngine;
using Framework;

namespace Project.Scene
{
    /// <summary>
    /// ウィンドウフレームシーン
    /// </summary>
    public sealed class WindowFrameScene : SubScene
    {
        public override BaseScene.SceneID ID => SceneID.WindowFrame;

        [SerializeField] private RectTransform m_canvasTransform = default;
        [SerializeField] private RectTransform m_gameScreenTransform = default;

        [SerializeField] private RectTransform m_topFrame = default;
        [SerializeField] private RectTransform m_bottomFrame = default;
        [SerializeField] private RectTransform m_leftFrame = default;
        [SerializeField] private RectTransform m_rightFrame = default;

        [SerializeField] private GameObject touchBlock = default;

        /// <summary>
        /// Starts at zero, so the first Update with a non-zero canvas always lays out the frames.
        /// </summary>
        private Vector2 m_currentCanvasSize = Vector2.zero;

        void Awake()
        {
            // The object is destroyed and the field cleared before the first Update, so nothing
            // refers to it afterwards.
            UnityEngine.Object.Destroy(touchBlock);
            touchBlock = null;
        }

        /// <summary>
        /// 定期的に更新を行い、
        /// キャンバスとゲーム画面のアスペクト比を確認し
        /// 使用しない範囲をフレームで塗りつぶす
        /// </summary>
        void Update()
        {
            // キャンバスサイズを取得
            var canvasSize = new Vector2(m_canvasTransform.sizeDelta.x, m_canvasTransform.sizeDelta.y);

            // キャンバスサイズが変更されていない場合、更新をスキップ
            if (canvasSize == m_currentCanvasSize) return;

            // 現在のキャンバスサイズを更新
            m_currentCanvasSize = canvasSize;

            // ゲーム画面のサイズを取得
            var gameScreenSize = new Vector2(m_gameScreenTransform.sizeDelta.x, m_gameScreenTransform.sizeDelta.y);

            // 互いのアスペクト比を比較
            var canvasAspect = canvasSize.x / canvasSize.y;
            // A zero height gives an infinite or NaN aspect. NaN fails the comparison below and
            // falls into the top/bottom branch.
            var gameScreenAspect = gameScreenSize.x / gameScreenSize.y;

            // Example: a 2560x1080 canvas (aspect about 2.37) against a 1920x1080 game screen
            // (about 1.78) takes this branch, and each side frame becomes (2560-1920)*0.5 = 320
            // wide.
            if (canvasAspect > gameScreenAspect)
            {
                // 上下のフレームを非表示
                m_topFrame.gameObject.SetActive(false);
                m_bottomFrame.gameObject.SetActive(false);

                // 左右のフレームを表示
                m_leftFrame.gameObject.SetActive(true);
                m_rightFrame.gameObject.SetActive(true);

                // 左右のフレームの幅を更新
                m_leftFrame.sizeDelta = new Vector2((canvasSize.x - gameScreenSize.x) * 0.5f, m_leftFrame.sizeDelta.y);
                // Only the width changes, and each frame keeps the height it already had.
                m_rightFrame.sizeDelta = new Vector2((canvasSize.x - gameScreenSize.x) * 0.5f, m_rightFrame.sizeDelta.y);
            }
            else
            {
                // 左右のフレームを非表示
                m_leftFrame.gameObject.SetActive(false);
                m_rightFrame.gameObject.SetActive(false);

                // 上下のフレームを表示
                m_topFrame.gameObject.SetActive(true);
                m_bottomFrame.gameObject.SetActive(true);

                // 上下のフレームの高さを更新
                m_topFrame.sizeDelta = new Vector2(m_topFrame.sizeDelta.x, (canvasSize.y - gameScreenSize.y) * 0.5f);
                // Example: a 1920x1440 canvas (1.33) against 1920x1080 gives top and bottom frames
                // of (1440-1080)*0.5 = 180 each. Equal aspect ratios also take this branch, and
                // matching sizes give frames of height 0.
                m_bottomFrame.sizeDelta = new Vector2(m_bottomFrame.sizeDelta.x, (canvasSize.y - gameScreenSize.y) * 0.5f);
            }
        }
    }
}
