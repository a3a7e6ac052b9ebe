/*
 * Issues the same portrait hide as the waiting hide command, with Def1 × 0.001 as the duration,
 * but its IsEnd is always true and IsBreak false. Skip repeats the hide with zero duration.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// キャラポートレイトを非表示にして次のコマンドに移る
    /// EROFFNW
    /// </summary>
    public sealed class HideCharacterPortraitNoWaitCommand : IScriptCommand
    {
        public bool IsEnd { get { return true; } }

        public bool IsBreak { get { return false; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CharacterManager.HideCharacterPortrait(data.CharacterID, data.Def1 * 0.001f);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv) { }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CharacterManager.HideCharacterPortrait(data.CharacterID, 0f);
        }
    }
}
