/*
 * Config row for one character's voice settings. ApplyCharacterID stores the ID and loads the name
 * and the face sprites. ApplyParam then reads that character's mute flags from the sound cache
 * into two toggle items. Call ApplyCharacterID before ApplyParam, otherwise the cache is queried
 * with the default ID 0; Setup prepares the nested items.
 */
namespace Project.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using Framework;
    using Project.Common;
    using Project.Db;

    public sealed class ConfigCharaVoiceListItem : MonoBehaviour
    {
        public enum Menu
        {
            None,
            AdventureVoice,
            SystemVoice,
        }

        [SerializeField]
        private Text nameText = default;
        [SerializeField]
        private SelectableButton[] buttonList = default;
        public SelectableButton[] ButtonList => buttonList;
        [SerializeField]
        private ConfigListItem[] itemList = default;
        public ConfigListItem[] ItemList => itemList;

        [SerializeField]
        private Image faceImage = default;
        [SerializeField]
        private Image offFaceImage = default;

        /// <summary>
        /// Set only by ApplyCharacterID and 0 until then.
        /// </summary>
        public int CharacterID { get; private set; }

        /// <summary>
        /// Write-only: true shows the normal face and hides the off face, and false does the
        /// reverse.
        /// </summary>
        public bool IsOn
        {
            set
            {
                faceImage.gameObject.SetActive(value);
                offFaceImage.gameObject.SetActive(!value);
            }
        }

        public void Setup()
        {
            for (int i = 0; i < itemList.Length; i++)
            {
                itemList[i].Setup();
            }
        }

        /// <summary>
        /// Item 0 is the adventure voice and item 1 the system voice; each takes its title and
        /// messages from its master sound row and its toggle from the matching mute flag.
        /// </summary>
        public void ApplyParam(Data.SoundConfigCacheData param)
        {
            // 冒険ボイス
            var charaParam = param.GetCharaVoiceCacheData(CharacterID);
            var masterParam = DataManager.I.MasterConfigSound.Get(MasterConfigSoundConst.ROW.AdventureVoice);
            itemList[0].SetTextID(masterParam.TitleTextID, masterParam.MessageTextIDList);
            itemList[0].SetToggle(charaParam.IsMuteAdventureVoice);
            // システムボイス
            masterParam = DataManager.I.MasterConfigSound.Get(MasterConfigSoundConst.ROW.SystemVoice);
            itemList[1].SetTextID(masterParam.TitleTextID, masterParam.MessageTextIDList);
            itemList[1].SetToggle(charaParam.IsMuteSystemVoice);
        }

        public void ApplyCharacterID(int id)
        {
            CharacterID = id;

            var masterParam = DataManager.I.MasterCharacter.Get(id);
            UpdateNameText(masterParam.NameTextID);

            var resParam = DataManager.I.MasterCharacterResource.Get(id);
            faceImage.sprite = AssetLoader.I.GetSprite(resParam.ConfigFaceRID);
            offFaceImage.sprite = AssetLoader.I.GetSprite(resParam.ConfigFaceOffRID);
        }

        /// <summary>
        /// Public, so the name can change to another text ID without reloading the face sprites.
        /// </summary>
        public void UpdateNameText(int textId)
        {
            TextManager.I.AttachText(nameText,
                DataManager.I.MasterText.Get(textId),
                TextManager.FontType.Common);
        }
    }
}
