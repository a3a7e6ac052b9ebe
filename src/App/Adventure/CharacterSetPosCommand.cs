/*
 * Places a character's portrait at once at a world position read from Def1 and Def2 in hundredths,
 * with Z at 0. For example, Def1 = 320 and Def2 = -150 give (3.2, -1.5, 0).
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// キャラの位置S
    /// CPOS(X-pos Y-pos)
    /// </summary>
    public sealed class CharacterSetPosCommand : IScriptCommand
    {
        public bool IsEnd { get { return true; } }

        public bool IsBreak { get { return false; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            var cp = adv.CharacterManager.GetCharacterPortrait(data.CharacterID);
            if (cp == null) return;
            // Setting the position directly does not stop a move coroutine that is already
            // running, and that coroutine keeps writing the position on later frames.
            cp.transform.position = new Vector3(data.Def1 * 0.01f, data.Def2 * 0.01f, 0);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv) { }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv) { }
    }
}
