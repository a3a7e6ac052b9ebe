/*
 * Fills a list row with a localized message and makes the row taller when the text needs more
 * room.
 */
namespace Project.UI
{
    using Framework;
    using Project.Common;
    using UnityEngine;
    using UnityEngine.UI;

    public sealed class ActionSelectIncentiveMessageListItem : MonoBehaviour
    {
        [SerializeField]
        private Text messageText = default;

        public void ApplyTextID(int id)
        {
            TextManager.I.AttachText(messageText, id, TextManager.FontType.Common);

            var myRect = transform as RectTransform;
            var rect = myRect.sizeDelta;
            // This only ever grows the row: height 40 with a preferred text height of 52 becomes
            // 58, and height 60 stays 60.
            if(rect.y < messageText.preferredHeight)
            {
                myRect.sizeDelta = new Vector2(rect.x, messageText.preferredHeight + 6);
            }
        }
    }
}
