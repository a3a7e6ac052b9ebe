/*
 * Shows a character's portrait with Def2 scaled by 0.01 as the second argument and Def1 scaled by
 * 0.001 as the third, then waits until the character manager is idle. A skip issues the show again
 * with zero duration. For example, Def2 = -250 and Def1 = 500 pass -2.5 and 0.5.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// キャラクターポートレイトを表示
    /// CPORT(キャラ番号, POS, 表示時間)
    /// </summary>
    public sealed class CharacterPortraitCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CharacterManager.ShowCharacterPortrait(data.CharacterID, data.Def2 * 0.01f, data.Def1 * 0.001f);
            // Cleared so that Update decides when the show has finished.
            IsEnd = false;
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = !adv.CharacterManager.IsPlaying;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CharacterManager.ShowCharacterPortrait(data.CharacterID, data.Def2 * 0.01f, 0f);
            IsEnd = true;
        }
    }
}
