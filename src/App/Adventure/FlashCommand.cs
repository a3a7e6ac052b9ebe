using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// フラッシュ
    /// COL: 0 / BG: 0 / CH: 0 / FLASH(効果,時間,色);
    /// </summary>
    public sealed class FlashCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }

        public bool IsBreak { get { return true; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            Color color;
            // If the colour does not parse, no flash is played and the command ends on the next
            // update.
            if (ColorUtility.TryParseHtmlString(data.Def4, out color))
            {
                // Def1 is the number of flashes, and Def2 is the time in milliseconds.
                adv.FlashManager.Flash(data.Def1, data.Def2 * 0.001f, color);
            }
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = !adv.FlashManager.IsPlaying;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            // Skip stops the flash instead of finishing it.
            adv.FlashManager.Stop();
            IsEnd = true;
        }
    }
}
