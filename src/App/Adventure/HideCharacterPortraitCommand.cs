/*
 * Hides a character's portrait over Def1 × 0.001 through the character manager, and Update ends
 * the command once the manager is idle. Skip issues the hide again with zero duration and marks
 * the command finished.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// キャラポートレイトを非表示にする
    /// EROFF
    /// </summary>
    public sealed class HideCharacterPortraitCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CharacterManager.HideCharacterPortrait(data.CharacterID, data.Def1 * 0.001f);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = !adv.CharacterManager.IsPlaying;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CharacterManager.HideCharacterPortrait(data.CharacterID, 0f);
            IsEnd = true;
        }
    }
}
