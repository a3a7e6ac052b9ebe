/*
 * Holds one line of dialog: the speaking character, optional thumbnail, voice and face resources,
 * and the text in four languages. Message picks the text for the language in the cached system
 * config each time it is read, so a language change takes effect without rebuilding the object.
 */
using Project.Common;

namespace Project.Data
{
    public sealed class MessageData
    {
        public int CharacterID
        {
            get;
            private set;
        }

        public int CharacterNameTextID
        {
            get;
            private set;
        }

        public int ThumbnailRID
        {
            get;
            private set;
        }

        public int VoiceRID
        {
            get;
            private set;
        }

        public int FaceID
        {
            get;
            private set;
        }

        public string Ja
        {
            get;
            private set;
        }

        public string En
        {
            get;
            private set;
        }

        public string Zh_TW
        {
            get;
            private set;
        }

        public string Zh_CN
        {
            get;
            private set;
        }

        /// <summary>
        /// Leaves every ID at 0 and every text null, so Message returns null and IsShowThumbnail is
        /// false.
        /// </summary>
        public MessageData() { }

        /// <summary>
        /// Variant without thumbnail or face: both are set to 0, which makes IsShowThumbnail false.
        /// </summary>
        public MessageData(int characterId, int characterNameTextId, int voiceRid, string ja, string en, string zhTw, string zhCn)
        {
            ThumbnailRID = 0;
            FaceID = 0;

            CharacterID = characterId;
            CharacterNameTextID = characterNameTextId;
            VoiceRID = voiceRid;
            Ja = ja;
            En = en;
            Zh_TW = zhTw;
            Zh_CN = zhCn;
        }

        /// <summary>
        /// Full variant; a thumbnailRid above 0 turns the thumbnail on.
        /// </summary>
        public MessageData(int characterId, int characterNameTextId, int thumbnailRid, int voiceRid, int faceId, string ja, string en, string zhTw, string zhCn)
        {
            ThumbnailRID = thumbnailRid;
            VoiceRID = voiceRid;
            FaceID = faceId;

            CharacterID = characterId;
            CharacterNameTextID = characterNameTextId;
            Ja = ja;
            En = en;
            Zh_TW = zhTw;
            Zh_CN = zhCn;
        }

        public bool IsShowThumbnail
        {
            get
            {
                // Only positive resource IDs count, so 0 or a negative ID hides the thumbnail.
                return (0 < ThumbnailRID);
            }
        }

        public string Message
        {
            get
            {
                switch (DataManager.I.Cache.Config.System.LanguageType)
                {
                    case Define.GameConfig.LanguageType.Ja:
                        return Ja;

                    case Define.GameConfig.LanguageType.En:
                        return En;

                    case Define.GameConfig.LanguageType.Zh_TW:
                        return Zh_TW;

                    case Define.GameConfig.LanguageType.Zh_CN:
                        return Zh_CN;
                }

                // Reached when the configured language matches none of the four cases, falling
                // back to the Japanese text.
                return Ja;
            }
        }
    }
}
