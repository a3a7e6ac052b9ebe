/*
 * Shows a character message with a thumbnail portrait and an optional voice, and stays unfinished
 * until the message view reports its end.
 */
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// サムネ立ち絵メッセージ
    /// </summary>
    public class ThumbnailMessageCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }
        public bool IsBreak => true;

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            MasterAdventureCharacter.Data characterParam = DataManager.I.MasterAdventureCharacter.Get(data.CharacterID);
            MasterAdventureSound.Data soundParam = DataManager.I.MasterAdventureSound.Get(data.SoundID);

            // A row with no sound entry gives voice id 0. The message carries that 0, and voice
            // playback below is skipped.
            int voiceRid = soundParam == null ? 0 : soundParam.RID;

            adv.PlayMessage(new MessageData(
                characterParam.CharacterID,
                characterParam.NameTextID,
                characterParam.ThumbnailRID,
                voiceRid,
                data.Def1,
                data.MessageJa,
                data.MessageEn,
                data.MessageZh_TW,
                data.MessageZh_CN
                ));

            if (voiceRid > 0)
            {
                // Uses the default channel, unlike back-log replay, and is not suppressed while
                // skipping.
                SoundManager.I.PlayAdventureVoice(characterParam.CharacterID, soundParam.RID);
            }

            IsEnd = false;
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = adv.MessageView.IsEnd;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            // Skip only polls like Update, so skipping still waits on the message view.
            Update(data, adv);
        }
    }
}
