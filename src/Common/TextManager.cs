/*
 * A persistent singleton that fills UI Text components, choosing the font from the configured
 * language and applying per-language line spacing when the object has a TextLineSpacingParameter.
 * The ID overloads look up master text, optionally format one argument into it, and all hand off
 * to the string overload.
 */
using UnityEngine;
using UnityEngine.UI;

using Framework;
using Project.Data;
using Project.Define;
using Project.Component;

namespace Project.Common
{
    /// <summary>
    /// テキスト管理クラス
    /// </summary>
    public sealed class TextManager : SingletonMonoBehaviour<TextManager>
    {
        /// <summary>
        /// Only affects Japanese and English. The Chinese fonts ignore the type.
        /// </summary>
        public enum FontType
        {
            Common,
            CommonEB,
            Special,
        }

        [SerializeField]
        private Font commonFont;

        [SerializeField]
        private Font commonEbFont;

        [SerializeField]
        private Font specialFont;

        [SerializeField]
        private Font zhCnFont;

        [SerializeField]
        private Font zhTwFont;

        /// <summary>
        /// 起動イベント
        /// </summary>
        public void Awake()
        {
            if (CheckInstance() == false) { return; }

            DontDestroyOnLoad(gameObject);
            gameObject.name = "TextManager";
        }

        /// <summary>
        /// Textにメッセージをセットする
        /// </summary>
        public void AttachText(Text text, string message, FontType type = FontType.Common)
        {
            // The font is set first, and the spacing afterwards, because spacing depends only on
            // the language.
            text.font = GetCurrentLaunguageFont(type);
            text.text = message;
            SetTextLineSpacing(text);
        }

        /// <summary>
        /// Textにメッセージをセットする
        /// </summary>
        public void AttachText(Text text, int id, FontType type = FontType.Common)
        {
            // id指定でメッセージを取得
            string message = DataManager.I.MasterText.Get(id);
            AttachText(text, message, type);
        }

        /// <summary>
        /// Textにメッセージをセットする
        /// </summary>
        public void AttachText(Text text, int id, object arg0, FontType type = FontType.Common)
        {
            // id指定でメッセージを取得
            string message = string.Format(DataManager.I.MasterText.Get(id), arg0);
            // For example, master text "Lv {0}" with arg0 3 gives "Lv 3". string.Format throws
            // FormatException if the text refers to {1} or higher.
            AttachText(text, message, type);
        }

        /// <summary>
        /// Simplified and Traditional Chinese each get a single font. Japanese and English choose
        /// by type.
        /// </summary>
        public Font GetCurrentLaunguageFont(FontType type)
        {
            switch (DataManager.I.Cache.Config.System.LanguageType)
            {
                case GameConfig.LanguageType.Ja:
                case GameConfig.LanguageType.En:
                    // 日本語もしくは英語の場合となるが日本語と英語だけでフォントを切り替えることはでき
                    // ないのでここから先はフォントタイプごとに分岐して返す
                    switch (type)
                    {
                        case FontType.Common:
                            return commonFont;

                        case FontType.CommonEB:
                            return commonEbFont;

                        case FontType.Special:
                            return specialFont;
                    }
                    // A type not listed falls through to commonFont below.
                    break;

                case GameConfig.LanguageType.Zh_CN:
                    return zhCnFont;

                case GameConfig.LanguageType.Zh_TW:
                    return zhTwFont;
            }

            // Also covers any other language value.
            return commonFont;
        }

        /// <summary>
        /// Text.lineSpacingを算出してセットする
        /// </summary>
        private void SetTextLineSpacing(Text text)
        {
            TextLineSpacingParameter parameter = text.gameObject.GetComponent<TextLineSpacingParameter>();
            // Without the component, the Text keeps its existing line spacing.
            if (parameter != null)
            {
                text.lineSpacing = parameter.GetSpacingSize(DataManager.I.Cache.Config.System.LanguageType);
            }
        }
    }
}
