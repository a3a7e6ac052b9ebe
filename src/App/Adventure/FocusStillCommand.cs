/*
 * Zooms the front still through the still manager with Def1 × 0.001, Def2 unchanged and Def3 ×
 * 0.01, then waits until the still manager is idle. A skip issues the zoom again with zero
 * duration. For example, Def3 = 150 passes 1.5.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// フレームを指定してスチルを拡大する
    /// </summary>
    public sealed class FocusStillCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.StillManager.ZoomFrontStill(data.Def1 * 0.001f, data.Def2, data.Def3 * 0.01f);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = !adv.StillManager.IsPlaying;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.StillManager.ZoomFrontStill(0f, data.Def2, data.Def3 * 0.01f);
            IsEnd = true;
        }
    }
}
