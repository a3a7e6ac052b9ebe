/*
 * Turns the camera sepia filter on with Def1 scaled by 0.001, so 500 gives 0.5. IsEnd is set once
 * the camera reports it is not playing.
 */
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// 俯瞰フィルター開始
    /// </summary>
    public sealed class SepiaCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }
        public bool IsBreak => true;

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CameraManager.SetActiveSepia(true, data.Def1 * 0.001f);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = !adv.CameraManager.IsPlaying;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            // Zero is passed instead of the scaled value, and the command ends at once.
            adv.CameraManager.SetActiveSepia(true, 0.0f);
            IsEnd = true;
        }
    }
}
