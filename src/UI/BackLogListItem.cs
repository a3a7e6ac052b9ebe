/*
 * Renders one backlog entry: the speaker name from master text, the message with its tags stripped
 * and ruby laid over it, and a voice button shown only for a positive voice resource ID.
 */
namespace Project.UI
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using Framework;
    using Project.Common;
    using Project.Db;
    using Project.Component;
    using Project.Data;

    public sealed class BackLogListItem : BaseUI<MessageData>
    {
        [SerializeField]
        private GameObject voiceButtonObj = default;
        [SerializeField]
        private SelectableButton button = default;
        [SerializeField]
        private Button voiceButton = default;
        [SerializeField]
        private Text nameText = default;
        [SerializeField]
        private Text messageText = default;
        [SerializeField]
        private RubyGenerator ruby = default;

        public SelectableButton Button => button;
        public MessageData MessageData { get; private set; }

        public override void ApplyParam(MessageData param)
        {
            MessageData = param;

            // Clears ruby left by any earlier ApplyParam call so it does not stack on the new
            // message.
            ruby.Clear();
            voiceButtonObj.SetActive(0 < param.VoiceRID);
            var characterName = DataManager.I.MasterText.Get(param.CharacterNameTextID);

            var stringManager = TextManager.I;
            stringManager.AttachText(nameText, characterName, Project.Common.TextManager.FontType.Common);
            stringManager.AttachText(messageText, Utility.StringUtility.GetRemovedTagText(param.Message), Project.Common.TextManager.FontType.Common);

            // Ruby is built from the tagged message but positioned against the tag-free text shown
            // in messageText.
            ruby.GenerateRuby(param.Message, 
                Utility.StringUtility.GetRemovedTagText(param.Message),
                messageText,
                messageText.transform as RectTransform);
        }
        public void OnClickVoiceButton(Action<MessageData> action)
        {
            voiceButton.onClick.RemoveAllListeners();
            // Replaces earlier listeners so only the latest action fires; the entry is read at
            // click time, so it is whatever ApplyParam set last.
            voiceButton.onClick.AddListener(() =>
            {
                action?.Invoke(MessageData);
            });
        }
    }
}
