/*
 * Supplies a per-language line spacing for the Text on the same object. Japanese and English share
 * the spacing read from that Text when Setup first runs, while the two Chinese variants use
 * inspector values. Setup does its work once, from Awake or from the first GetSpacingSize call,
 * whichever comes first, so a call made before Awake still gets the captured spacing.
 */
using Project.Define;
using UnityEngine;
using UnityEngine.UI;

namespace Project.Component
{
    /// <summary>
    /// テキストの行間管理クラス
    /// </summary>
    public sealed class TextLineSpacingParameter : MonoBehaviour
    {

        /// <summary>
        /// 初期化済みか
        /// </summary>
        private bool initialized;

        /// <summary>
        /// 起動時の初期操作
        /// </summary>
        private void Awake()
        {
            Setup();
        }

        /// <summary>
        /// 現在の言語設定に従った行間設定の取得する
        /// </summary>
        public float GetSpacingSize(GameConfig.LanguageType languageType)
        {
            // コンポーネント各インスタンスの初期化を促す
            Setup();

            // Example: a Text with lineSpacing 1.2 gives 1.2 for Ja and En, and the unchanged
            // Zh_TWSpacing or Zh_CNSpacing for the Chinese variants.
            switch (languageType)
            {
                case GameConfig.LanguageType.Ja:
                case GameConfig.LanguageType.En:
                    return defaultSpacing;

                case GameConfig.LanguageType.Zh_TW:
                    return Zh_TWSpacing;

                case GameConfig.LanguageType.Zh_CN:
                    return Zh_CNSpacing;
            }
            // Any language not listed returns 0, not the default spacing.
            return 0.0f;
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        private void Setup()
        {
            // Once initialised, later changes to the Text's lineSpacing are not picked up, so the
            // default stays at the value seen during the first setup.
            if (initialized)
            {
                return;
            }

            // Textコンポーネントから行間設定の初期値を取得する
            var textComponent = base.gameObject.GetComponent<Text>();
            if (textComponent != null)
            {
                // Without a Text component the default stays 1, and initialisation is still marked
                // as done.
                defaultSpacing = textComponent.lineSpacing;
            }

            // 初期化完了済み
            initialized = true;
        }

        /// <summary>
        /// 繁体字行間 (中国語)
        /// </summary>
        [SerializeField]
        private float Zh_TWSpacing = 1;

        /// <summary>
        /// 簡体字行間 (中国語)
        /// </summary>
        [SerializeField]
        private float Zh_CNSpacing = 1;

        /// <summary>
        /// 通常行間 (日本語/英語)
        /// </summary>
        private float defaultSpacing = 1;
    }
}
