/*
 * Builds a message from the line's character and sound master entries and its four language texts,
 * passes it to the adventure manager, and starts the matching voice. When it can, it ties the
 * voice to the speaker's portrait for lip sync. The command ends when the message view reports it
 * has ended, and skipping only checks that same state.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// テキストを表示する
    /// 「テキスト」
    /// 「テキスト」#(キャラ番号,ボイス番号)
    /// </summary>
    public sealed class MessageCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            var characterData = DataManager.I.MasterAdventureCharacter.Get(data.CharacterID);
            var soundData = DataManager.I.MasterAdventureSound.Get(data.SoundID);
            // A missing character or sound master entry is replaced with 0, so narration with no
            // speaker still produces a message.
            int characterID = characterData == null ? 0 : characterData.CharacterID;
            int nameTextID = characterData == null ? 0 : characterData.NameTextID;
            int soundRID = soundData == null ? 0 : soundData.RID;

            adv.PlayMessage(new MessageData(
                characterID,
                nameTextID,
                soundRID,
                data.MessageJa,
                data.MessageEn,
                data.MessageZh_TW,
                data.MessageZh_CN));

            // A sound RID of 0 means no voice. soundData is non-null here, because its absence
            // also gives 0.
            if (soundRID > 0)
            {
                // The returned channel is what the portrait polls to drive its lip layer.
                int channel = SoundManager.I.PlayAdventureVoice(characterID, soundData.RID);
                var portrait = adv.CharacterManager.GetCharacterPortrait(data.CharacterID);
                if (portrait != null)
                {
                    portrait.AttachVoiceChannel(channel);
                }
            }

            IsEnd = false;
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = adv.MessageView.IsEnd;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            // Skip does not force the message to finish; it only checks whether the message view
            // has finished.
            Update(data, adv);
        }
    }
}
