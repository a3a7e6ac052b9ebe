/*
 * Starts the same icon show as the waiting icon command, with Def1 × 0.001 as the duration and
 * Def2 as the position. IsEnd is always true and IsBreak false, so the command never reports the
 * icon animation as pending.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// CharacterIconの演出終了を待たずにアイコンを表示をする
    /// CICONNW(キャラ番号, 表示時間, POS　※1:左　2:中央)
    /// </summary>
    public sealed class CharacterIconNoWaitCommand : IScriptCommand
    {
        public bool IsEnd { get { return true; } }

        public bool IsBreak { get { return false; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CharacterManager.ShowCharacterIcon(data.CharacterID, data.Def1 * 0.001f, data.Def2);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv) { }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            // Repeats the show with a zero duration and the same position.
            adv.CharacterManager.ShowCharacterIcon(data.CharacterID, 0f, data.Def2);
        }
    }
}
