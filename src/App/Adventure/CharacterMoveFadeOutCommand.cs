using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    public sealed class CharacterMoveFadeOutCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }

        public bool IsBreak { get { return true; } }

        // Where the portrait stood when Exec started the move. The move is relative, so a skip
        // gives it again from there, not from wherever the portrait has got to.
        private Vector3 startPos;

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            var targetPos = new Vector3(data.Def2 * 0.01f, data.Def3 * 0.01f, 0);
            // Moves and fades out together. Time is in milliseconds and position in hundredths.
            var portrait = adv.CharacterManager.GetCharacterPortrait(data.CharacterID);
            if (portrait != null) startPos = portrait.transform.position;
            adv.CharacterManager.MoveAndHideCharacterPortrait(data.CharacterID, data.Def1 * 0.001f, targetPos);
            IsEnd = false;
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = !adv.CharacterManager.IsPlaying;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            var targetPos = new Vector3(data.Def2 * 0.01f, data.Def3 * 0.01f, 0);
            // Zero duration puts the portrait at the target and hides it at once.
            var portrait = adv.CharacterManager.GetCharacterPortrait(data.CharacterID);
            if (portrait != null) portrait.transform.position = startPos;
            adv.CharacterManager.MoveAndHideCharacterPortrait(data.CharacterID, 0f, targetPos);
            IsEnd = true;
        }
    }
}
