/*
 * Turns off the map object named by the character's MapRID, through the still manager, and
 * finishes at once.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// 枠ぶれをオフ
    /// MAPBRINKOFF キャラ番号
    /// </summary>
    public sealed class MapBrinkOffCommand : IScriptCommand
    {
        public bool IsEnd { get { return true; } }

        public bool IsBreak { get { return false; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            var characterData = DataManager.I.MasterAdventureCharacter.Get(data.CharacterID);
            // CharacterID is looked up in the adventure character master, and the character's
            // MapRID selects which map to switch.
            adv.StillManager.SetActiveMap(false, characterData.MapRID);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv) { }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv) { }
    }
}
