/*
 * Strips ruby markup tags from text while keeping the text they enclosed.
 */
using System.Text.RegularExpressions;

namespace Project.Utility
{
    /// <summary>
    /// 文字列操作用ユーティリティ
    /// </summary>
    public static class StringUtility
    {
        /// <summary>
        /// <ruby></ruby> タグを除外したものを返す
        /// </summary>
        public static string GetRemovedTagText(string text)
        {
            // Matches opening and closing ruby tags up to their first >, so "<ruby>abc</ruby>"
            // becomes "abc".
            var pattern = "<ruby[^>]*?>|</ruby[^>]*?>";

            return Regex.Replace(text, pattern, "");
        }
    }
}
