/*
 * Hides a character icon over Def1 × 0.001, like the waiting icon hide, but reports IsEnd as
 * always true and IsBreak as false. Skip repeats the hide with zero duration.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// キャラアイコンを非表示にして、次のコマンドに移る。
    /// CICOFFNW(キャラ番号,表示時間)
    /// </summary>
    public sealed class HideCharactericonNoWaitCommand : IScriptCommand
    {
        public bool IsEnd { get { return true; } }

        public bool IsBreak { get { return false; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CharacterManager.HideCharacterIcon(data.CharacterID, data.Def1 * 0.001f);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv) { }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CharacterManager.HideCharacterIcon(data.CharacterID, 0f);
        }
    }
}
