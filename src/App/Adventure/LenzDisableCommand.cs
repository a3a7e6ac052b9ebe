/*
 * Turns the camera lens effect off over Def1 × 0.001 and finishes when the camera manager stops
 * playing. A skip switches it off with zero duration and ends at once.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// レンズ無効化
    /// LENZOFF
    /// </summary>
    public sealed class LenzDisableCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CameraManager.SetActivateLenz(false, data.Def1 * 0.001f);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = !adv.CameraManager.IsPlaying;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CameraManager.SetActivateLenz(false, 0f);
            IsEnd = true;
        }
    }
}
