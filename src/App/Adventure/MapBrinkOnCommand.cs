/*
 * Turns on the map object named by the character's MapRID, through the still manager, and finishes
 * immediately with empty Update and Skip.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// 枠ブレをオンにする
    /// MAPBRINKON キャラ番号
    /// </summary>
    public sealed class MapBrinkOnCommand : IScriptCommand
    {
        public bool IsEnd { get { return true; } }

        public bool IsBreak { get { return false; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            var characterData = DataManager.I.MasterAdventureCharacter.Get(data.CharacterID);
            // The character master entry for CharacterID supplies MapRID.
            adv.StillManager.SetActiveMap(true, characterData.MapRID);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv) { }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv) { }
    }
}
