/*
 * Holds one sprite per supported language, assigned in the inspector, and returns the sprite for a
 * requested GameConfig.LanguageType.
 */
using Project.Define;
using UnityEngine;

namespace Project.Component
{
    /// <summary>
    /// 言語別に設定された画像情報を持つコンポーネント
    /// </summary>
    public sealed class LanguageSprite : MonoBehaviour
    {
        /// <summary>
        /// 指定の言語に対応した画像を取得する
        /// </summary>
        /// <param name="languageType">取得したい言葉</param>
        /// <returns>言語別に設定したSprite</returns>
        public Sprite GetSprite(GameConfig.LanguageType languageType)
        {
            // Each of the four languages maps to its own serialized field; a field left unassigned
            // in the inspector yields null for that language.
            switch (languageType)
            {
                case GameConfig.LanguageType.Ja:
                    return jaSprite;
                case GameConfig.LanguageType.En:
                    return enSprite;
                case GameConfig.LanguageType.Zh_TW:
                    return ZhTwSprite;
                case GameConfig.LanguageType.Zh_CN:
                    return ZhCnSprite;
            }
            // Any language value not listed above gets null, so callers have to handle a missing
            // sprite.
            return null;
        }

        /// <summary>
        /// 日本語表示画像
        /// </summary>
        [SerializeField]
        private Sprite jaSprite;

        /// <summary>
        /// 英語表示画像
        /// </summary>
        [SerializeField]
        private Sprite enSprite;

        /// <summary>
        /// 中国語[繁体字]表示画像
        /// </summary>
        [SerializeField]
        private Sprite ZhTwSprite;

        /// <summary>
        /// 中国語[簡体字]表示画像
        /// </summary>
        [SerializeField]
        private Sprite ZhCnSprite;
    }
}
