/*
 * Fades out the front still over Def1 × 0.001 and hides the punishment still as well, then waits
 * until the still manager stops playing. A skip does both at once with zero duration.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// 
    /// CG(フレーム)
    /// </summary>
    public sealed class HideStillCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.StillManager.FadeOutFrontStill(data.Def1 * 0.001f);
            // The punishment still is hidden with no duration argument, and Update waits only on
            // the still manager.
            adv.PunishmentStillManager.HideStill();
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = !adv.StillManager.IsPlaying;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.StillManager.FadeOutFrontStill(0f);
            adv.PunishmentStillManager.HideStill();
            IsEnd = true;
        }
    }
}
