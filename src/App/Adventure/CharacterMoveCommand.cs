using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// キャラを動かします
    /// CMOVE(時間 X-pos Y-pos)
    /// </summary>
    public sealed class CharacterMoveCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }

        public bool IsBreak { get { return true; } }

        // Where the portrait stood when Exec started the move. The move is relative, so a skip
        // gives it again from there, not from wherever the portrait has got to.
        private Vector3 startPos;

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            // Positions are in hundredths of a unit, so 150 gives 1.5, and time is in
            // milliseconds.
            var targetPos = new Vector3(data.Def2 * 0.01f, data.Def3 * 0.01f, 0);
            var portrait = adv.CharacterManager.GetCharacterPortrait(data.CharacterID);
            if (portrait != null) startPos = portrait.transform.position;
            adv.CharacterManager.MoveCharacterPortrait(data.CharacterID, data.Def1 * 0.001f, targetPos);
            IsEnd = false;
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            // Ends only when the manager has no running animation at all.
            IsEnd = !adv.CharacterManager.IsPlaying;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            var targetPos = new Vector3(data.Def2 * 0.01f, data.Def3 * 0.01f, 0);
            // A duration of 0 puts the portrait at the target position at once.
            var portrait = adv.CharacterManager.GetCharacterPortrait(data.CharacterID);
            if (portrait != null) portrait.transform.position = startPos;
            adv.CharacterManager.MoveCharacterPortrait(data.CharacterID, 0f, targetPos);
            IsEnd = true;
        }
    }
}
