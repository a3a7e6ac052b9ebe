/*
 * Turns the camera sepia filter off with Def1 scaled by 0.001, so 500 gives 0.5. IsEnd is set once
 * the camera reports it is not playing.
 */
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// 俯瞰フィルター終了
    /// </summary>
    public sealed class SepiaDisableCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }
        public bool IsBreak => true;

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CameraManager.SetActiveSepia(false, data.Def1 * 0.001f);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            IsEnd = !adv.CameraManager.IsPlaying;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            // Zero is passed instead of the scaled value, and the command ends at once.
            adv.CameraManager.SetActiveSepia(false, 0.0f);
            IsEnd = true;
        }
    }
}
