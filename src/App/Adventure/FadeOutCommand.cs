/*
 * Starts a screen fade-out through the fade manager, using TransitionID, a duration of Def1 ×
 * 0.001 and a colour read from Def4, then waits until the fade manager is idle. A skip issues the
 * same fade-out with zero duration.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// フェードアウト
    /// 明→暗
    /// </summary>
    public sealed class FadeOutCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            var color = Color.black;
            // An empty or unparsable Def4 falls back to black. The reset is needed because a
            // failed TryParseHtmlString has already written its out value.
            if (!string.IsNullOrEmpty(data.Def4) && !ColorUtility.TryParseHtmlString(data.Def4, out color))
            {
                color = Color.black;
            }
            adv.FadeManager.FadeOut(data.TransitionID, data.Def1 * 0.001f, color);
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
            // The colour is worked out again here so that a skip uses the same fallback as Exec.
            adv.FadeManager.FadeOut(data.TransitionID, 0f, color);
            IsEnd = true;
        }
    }
}
