/*
 * Places a still, found by the line's StillID in the adventure still master, behind the current
 * one through the still manager, then stays unfinished until the still manager stops playing. A
 * skip forces the back still to show at once and ends.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// 背景指定
    /// BG(背景番号)
    /// </summary>
    public sealed class BgCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            var masterdata = DataManager.I.MasterAdventureStill.Get(data.StillID);
            var sprite = AssetLoader.I.GetSprite(masterdata.RID);
            // Def1 is scaled by 0.001 into the duration argument, so 800 becomes 0.8.
            adv.StillManager.InstantiateStillToBack(sprite, data.Def1 * 0.001f);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = !adv.StillManager.IsPlaying;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.StillManager.ForceShowStillToBack();
            IsEnd = true;
        }
    }
}
