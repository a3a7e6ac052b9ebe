/*
 * Hides a character icon over Def1 × 0.001 and stays unfinished until the character manager stops
 * playing. A skip hides it with zero duration and ends.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// キャラアイコンを非表示
    /// CICOFF(キャラ番号,表示時間)
    /// </summary>
    public sealed class HideCharacterIconCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CharacterManager.HideCharacterIcon(data.CharacterID, data.Def1 * 0.001f);
            // Cleared so that completion is left to Update polling the character manager.
            IsEnd = false;
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = !adv.CharacterManager.IsPlaying;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CharacterManager.HideCharacterIcon(data.CharacterID, 0f);
            IsEnd = true;
        }
    }
}
