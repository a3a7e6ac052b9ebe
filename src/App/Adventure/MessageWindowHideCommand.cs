/*
 * Fades out the message window over Def1 × 0.001 and waits until the message view's fade stops. A
 * skip fades out with zero duration and ends.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// テキスト枠をを非表示にする
    /// EFF(時間);
    /// </summary>
    public sealed class MessageWindowHideCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.MessageView.FadeOut(data.Def1 * 0.001f);
            // Cleared so that Update can hold the command until IsPlayingFade turns false.
            IsEnd = false;
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = !adv.MessageView.IsPlayingFade;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.MessageView.FadeOut(0f);
            IsEnd = true;
        }
    }
}
