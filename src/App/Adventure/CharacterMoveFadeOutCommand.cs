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

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            var targetPos = new Vector3(data.Def2 * 0.01f, data.Def3 * 0.01f, 0);
            // Moves and fades out together. Time is in milliseconds and position in hundredths.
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
            adv.CharacterManager.MoveAndHideCharacterPortrait(data.CharacterID, 0f, targetPos);
            IsEnd = true;
        }
    }
}
