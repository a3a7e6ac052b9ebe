/*
 * Counts Def1 times 0.001 down with scaled frame time, so the wait pauses while timeScale is 0.
 * Skip ends it at once.
 */
using Project.Data;
using UnityEngine;

namespace Project.App.Adventure
{
    /// <summary>
    /// 指定時間待つ
    /// </summary>
    public sealed class WaitTimeCommand : IScriptCommand
    {
        private float timer;

        public bool IsEnd => timer <= 0.0f;
        public bool IsBreak => true;

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            // For example, 2000 gives 2.0. A zero or negative Def1 makes IsEnd true right after
            // Exec.
            timer = data.Def1 * 0.001f;
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            timer -= Time.deltaTime;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            timer = 0;
        }
    }
}
