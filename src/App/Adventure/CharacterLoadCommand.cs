/*
 * Asks the character manager to load a character's portrait and, when one is returned, sets its
 * face to expression Def1. The command ends at once, with Update and Skip empty.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// キャラクターの顔を切り替える
    /// CLOAD キャラ番号 表情番号
    /// </summary>
    public sealed class CharacterLoadCommand : IScriptCommand
    {
        public bool IsEnd { get { return true; } }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            var portrait = adv.CharacterManager.LoadPortrait(data.CharacterID);
            // A null result from LoadPortrait ends the command without any face change.
            if (portrait == null) return;
            portrait.ChangeFace(data.Def1);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv) { }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv) { }
    }
}
