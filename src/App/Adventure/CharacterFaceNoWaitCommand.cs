/*
 * Changes a portrait's face to expression Def1 just as the waiting face command does. The only
 * difference is that IsBreak is false, not true, while IsEnd is still always true.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// 顔の切り替えを行い、次のコマンドに移る。
    /// 連続で動作させたい場合に対応させるために用意したコマンド
    /// 
    /// CFACENW(キャラ番号, 表情番号)
    /// </summary>
    public sealed class CharacterFaceNoWaitCommand : IScriptCommand
    {
        public bool IsEnd { get { return true; } }

        public bool IsBreak { get { return false; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            var portrait = adv.CharacterManager.GetCharacterPortrait(data.CharacterID);
            // If CharacterID has no portrait, nothing happens.
            if (portrait == null) return;
            portrait.ChangeFace(data.Def1);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv) { }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv) { }
    }
}
