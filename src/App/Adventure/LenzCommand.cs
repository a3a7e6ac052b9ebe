/*
 * Turns the camera lens effect on over Def1 × 0.001 and stays unfinished until the camera manager
 * is idle. A skip turns it on with zero duration and ends.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// レンズ効果
    /// LENZ
    /// </summary>
    public sealed class LenzCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CameraManager.SetActivateLenz(true, data.Def1 * 0.001f);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = !adv.CameraManager.IsPlaying;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CameraManager.SetActivateLenz(true, 0f);
            IsEnd = true;
        }
    }
}
