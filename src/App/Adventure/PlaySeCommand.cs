/*
 * Plays a one-shot sound effect looked up by the row's SoundID. IsEnd is constantly true and there
 * is no per-frame work.
 */
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// 効果音再生
    /// </summary>
    public sealed class PlaySeCommand : IScriptCommand
    {
        public bool IsEnd => true;
        public bool IsBreak => false;

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            // Nothing plays while skipping, and Skip does nothing, so skipped sound effects are
            // never heard.
            if (adv.IsSkip) return;

            MasterAdventureSound.Data soundData = DataManager.I.MasterAdventureSound.Get(data.SoundID);
            SoundManager.I.PlayOnShotSe(soundData.RID);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {

        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {

        }
    }
}
