/*
 * Does nothing on start and waits until CharacterManager reports nothing playing. Skip polls the
 * same way rather than forcing completion.
 */
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// キャラクター演出待ち
    /// </summary>
    public sealed class WaitCharacterCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }
        public bool IsBreak => true;

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = !adv.CharacterManager.IsPlaying;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            Update(data, adv);
        }
    }
}
