/*
 * Starts a screen fade-in through the fade manager, using TransitionID, a duration of Def1 × 0.001
 * and a colour read from Def4, then waits until the fade manager is idle. A skip issues the same
 * fade with zero duration.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// フェードイン
    /// 暗→明
    /// COL: 0 / BG: 0 / CH: 0 / FADEIN(演出, 時間, 色);
    /// </summary>
    public sealed class FadeInCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            var color = Color.black;
            // An empty Def4 keeps black. A string that ColorUtility cannot parse, unlike
            // "#FF0000", also ends up black, because a failed TryParseHtmlString still assigns its
            // out value.
            if (!string.IsNullOrEmpty(data.Def4) && !ColorUtility.TryParseHtmlString(data.Def4, out color))
            {
                color = Color.black;
            }
            // With Def1 = 1500 the fade is given 1.5.
            adv.FadeManager.FadeIn(data.TransitionID, data.Def1 * 0.001f, color);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = !adv.FadeManager.IsPlaying;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            var color = Color.black;
            if (!string.IsNullOrEmpty(data.Def4) && !ColorUtility.TryParseHtmlString(data.Def4, out color))
            {
                color = Color.black;
            }
            adv.FadeManager.FadeIn(data.TransitionID, 0f, color);
            IsEnd = true;
        }
    }
}
