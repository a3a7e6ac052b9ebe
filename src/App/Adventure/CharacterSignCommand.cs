/*
 * Plays a sign animation on a character's portrait, picking the sign by casting Def1 to the
 * portrait's SignType. It ends at once, with Update and Skip empty.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// 記号表示
    /// ?
    /// CSIGN(キャラ番号,種別)
    /// </summary>
    public sealed class CharacterSignCommand : IScriptCommand
    {
        public bool IsEnd { get { return true; } }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            var portrait = adv.CharacterManager.GetCharacterPortrait(data.CharacterID);
            if (portrait == null) return;
            // Def1 of 0 is Default and 6 is Sweat; any other value has no animation name and makes
            // SetSign throw.
            portrait.SetSign((CharacterPortrait.SignType)data.Def1);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv) { }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv) { }
    }
}
