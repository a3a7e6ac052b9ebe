/*
 * Shows a character icon at position Def2 over Def1 scaled by 0.001, then polls the character
 * manager on each Update until it stops playing. Skip issues the show again with zero duration and
 * ends.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// キャラアイコンを指定位置に表示する
    /// CICONON(キャラ番号, 表示時間, POS　※1:左　2:中央;)
    /// </summary>
    public sealed class CharacterIconCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CharacterManager.ShowCharacterIcon(data.CharacterID, data.Def1 * 0.001f, data.Def2);
            // Cleared so that the command stays unfinished until Update finds the character
            // manager idle.
            IsEnd = false;
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = !adv.CharacterManager.IsPlaying;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CharacterManager.ShowCharacterIcon(data.CharacterID, 0f, data.Def2);
            IsEnd = true;
        }
    }
}
