/*
 * Fades in the message window over Def1 × 0.001 and waits until the message view's fade stops. A
 * skip fades it in with zero duration and ends.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// テキスト枠を表示する
    /// EFF(時間);
    /// </summary>
    public sealed class MessageWindowShowCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.MessageView.FadeIn(data.Def1 * 0.001f);
            // Cleared so that Update can hold the command until the fade finishes.
            IsEnd = false;
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = !adv.MessageView.IsPlayingFade;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.MessageView.FadeIn(0f);
            IsEnd = true;
        }
    }
}
