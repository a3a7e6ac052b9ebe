/*
 * Starts the title sequence with the row's Message text and ends when AdventureManager reports the
 * title finished. Skip only polls, so a title is never cut short.
 */
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// タイトル表示
    /// </summary>
    public sealed class TitleCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }
        public bool IsBreak => true;

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.PlayTitle(data.Message);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = adv.IsFinishTitle;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            Update(data, adv);
        }
    }
}
