/*
 * Places small Text objects as ruby readings over words in a UI Text. Tags of the form
 * <ruby=reading>base</ruby> are matched in the tagged text, while the caller supplies the same
 * text with the tags stripped, and that stripped text is what gets laid out. A TextGenerator lays
 * it out with the UI Text's settings, and each reading is centred over its base characters. Ruby
 * objects are pooled in rubyList: they are created on demand, reused across calls, and hidden
 * rather than destroyed.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Project.Component
{
    /// <summary>
    /// ルビ生成ロジック
    /// </summary>
    public class RubyGenerator : MonoBehaviour
    {
        /// <summary>
        /// removedTagText must be the text with every tag reduced to its base text, since character
        /// positions are looked up in it by index; rectTransform supplies the layout size.
        /// </summary>
        public void GenerateRuby(
            string text,
            string removedTagText,
            Text uiText,
            RectTransform rectTransform)
        {
            MatchCollection matches = regex.Matches(text);

            // With no tags the method returns before hiding anything, so rubies from an earlier
            // call stay visible until Clear runs.
            if (matches.Count <= 0)
            {
                return;
            }

            // The pool only grows. Example: 3 tags and 1 existing ruby create 2 more; surplus
            // entries are hidden in the loop below.
            int generateCountDiff = matches.Count - rubyList.Count;
            if (0 < generateCountDiff)
            {
                for (int i = 0; i < generateCountDiff; i++)
                {
                    // Clones are parented to the UI Text so their localPosition shares its space
                    // with the generator's character positions.
                    GameObject go = Instantiate(rubyPrefab.gameObject, uiText.transform);
                    rubyList.Add(go.GetComponent<Text>());
                }
            }

            // Best fit is turned off and the scale factor set to 1, so positions come out in the
            // Text's unscaled local units.
            var settings = uiText.GetGenerationSettings(rectTransform.sizeDelta);
            settings.resizeTextForBestFit = false;
            settings.scaleFactor = 1;
            generator.Populate(removedTagText, settings);

            var chars = generator.GetCharactersArray();

            for (int i = 0; i < rubyList.Count; i++)
            {
                Text ruby = rubyList[i];

                // Pooled rubies beyond the current tag count are emptied and hidden.
                if (matches.Count <= i)
                {
                    ruby.text = "";
                    ruby.gameObject.SetActive(false);
                    continue;
                }

                Match match = matches[i];
                string s = match.Groups["message"].Value;
                // The occurrence of the base text matching the tag's place in the text is used, so
                // each reading sits over its own tagged characters.
                string prefix = regex.Replace(text.Substring(0, match.Index), "${message}");
                // Counts how often the base text appears before this tag, once earlier tags are
                // reduced to their base text. Example: in "A<ruby=x>A</ruby>" the prefix "A" holds
                // one "A", so the second occurrence, at index 1 of the stripped text, is used.
                int occurrence = Regex.Matches(prefix, Regex.Escape(s)).Count;
                int s1Index = removedTagText.IndexOf(s);
                // Each step skips past one earlier occurrence; if the base text is not found,
                // s1Index becomes -1 and the loop ends.
                for (int k = 0; k < occurrence && 0 <= s1Index; k++)
                {
                    s1Index = removedTagText.IndexOf(s, s1Index + s.Length);
                }

                // ルビの位置を算出
                Vector2 cursorPos = chars[s1Index].cursorPos;
                // The last base character's cursor position plus its width gives the right edge. x
                // is the midpoint between the first character's left edge and that right edge, and
                // y is the first character's line raised by yOffset.
                Vector2 cursorPos2 = chars[s1Index + s.Length - 1].cursorPos;
                cursorPos2.x += chars[s1Index + s.Length - 1].charWidth;
                float x = cursorPos.x + ((cursorPos2.x - cursorPos.x) / 2.0f);

                ruby.transform.localPosition = new Vector3(x, cursorPos.y + yOffset, 0);
                ruby.gameObject.SetActive(true);
                ruby.text = match.Groups["ruby"].Value;
            }
        }

        /// <summary>
        /// Hides every pooled ruby without destroying it, so the next GenerateRuby can reuse them.
        /// </summary>
        public void Clear()
        {
            foreach (var ruby in rubyList)
            {
                ruby.text = "";
                ruby.gameObject.SetActive(false);
            }
        }

        public void ChangeColor(Color color)
        {
            // Recolouring the prefab as well means rubies instantiated later start with the same
            // colour.
            rubyPrefab.color = color;

            foreach (var ruby in rubyList)
            {
                ruby.color = color;
            }
        }

        private void Awake()
        {
            // The template is hidden; clones copy its inactive state and are activated only once
            // they are positioned.
            rubyPrefab.gameObject.SetActive(false);
        }

        /// <summary>
        /// ルビの付与解析用の正規表現
        /// </summary>
        private Regex regex = new Regex(@"<ruby=(?<ruby>.*?)>(?<message>.*?)</ruby>", RegexOptions.Singleline | RegexOptions.IgnoreCase);

        /// <summary>
        /// ルビ用UI
        /// </summary>
        private List<Text> rubyList = new List<Text>();

        /// <summary>
        /// ジェネレータ
        /// </summary>
        private TextGenerator generator = new TextGenerator();

        /// <summary>
        /// ルビUI生成元
        /// </summary>
        [SerializeField]
        private Text rubyPrefab;

        /// <summary>
        /// ルビ生成位置調整用のYオフセット
        /// </summary>
        [SerializeField]
        private float yOffset;
    }
}
