/*
 * Starts a camera shake from the row's two values and stops it on Skip.
 */
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// 画面揺れ開始
    /// </summary>
    public sealed class QuakeCommand : IScriptCommand
    {
        public bool IsEnd => true;
        public bool IsBreak => true;

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            // Both values are scaled integers: Def1 50 gives 0.5 and Def2 1000 gives 1.0.
            adv.CameraManager.Quake(data.Def1 * 0.01f, data.Def2 * 0.001f);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {

        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CameraManager.StopQuake();
        }
    }
}
