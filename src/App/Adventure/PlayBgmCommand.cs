/*
 * Starts background music from the sound master entry for SoundID, either at once or with a
 * fade-in, and finishes immediately because IsEnd is always true and IsBreak false. A skip only
 * cuts short a fade-in that is in progress.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// BGMを再生する
    /// FADETIME(WAIT)が指定されていた場合、フェードイン再生
    /// </summary>
    public sealed class PlayBgmCommand : IScriptCommand
    {
        public bool IsEnd { get { return true; } }

        public bool IsBreak { get { return false; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            var soundData = DataManager.I.MasterAdventureSound.Get(data.SoundID);
            // A Def1 of zero or less plays at once. A positive value fades in over Def1 × 0.001,
            // so 2000 gives 2.
            if (data.Def1 <= 0)
            {
                SoundManager.I.PlayBgm(soundData.RID);
            }
            else
            {
                SoundManager.I.FadeInBgm(soundData.RID, data.Def1 * 0.001f);
            }
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv) { }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            // Without a fade there is nothing to skip, so the call is made only when Exec would
            // have faded in.
            if (data.Def1 <= 0) return;

            SoundManager.I.SkipFadeInBgm();
        }
    }
}
