/*
 * Stops the background music immediately when Def1 is zero or negative, otherwise fades it over
 * Def1 times 0.001; for example, 1500 gives 1.5. IsEnd is constantly true.
 */
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// BGM停止
    /// </summary>
    public sealed class StopBgmCommand : IScriptCommand
    {
        public bool IsEnd => true;
        public bool IsBreak => false;

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            if (data.Def1 <= 0)
            {
                SoundManager.I.StopBgm();
            }
            else
            {
                SoundManager.I.FadeOutBgm(data.Def1 * 0.001f);
            }
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {

        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            // Always stops at once, whatever Def1 holds.
            SoundManager.I.StopBgm();
        }
    }
}
