/*
 * Sets the face of a character's portrait to the expression number in Def1 and finishes at once,
 * because IsEnd is fixed true and Update and Skip are empty.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// 顔の切り替えを行う。
    /// 顔変化の終了を待つので時間経過を行いたい場合は<see cref="CharacterFaceNoWaitCommand"/>を使用してください。
    /// CFACE(キャラ番号, 表情番号)
    /// </summary>
    public sealed class CharacterFaceCommand : IScriptCommand
    {
        public bool IsEnd { get { return true; } }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            var portrait = adv.CharacterManager.GetCharacterPortrait(data.CharacterID);
            // A character with no portrait on stage turns the command into a no-op instead of an
            // error.
            if (portrait == null) return;
            portrait.ChangeFace(data.Def1);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv) { }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv) { }
    }
}
