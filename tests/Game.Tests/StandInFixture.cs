using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts the stand-in player afresh, with its persistent-data folder in a new
    /// temporary folder.
    /// </summary>
    public abstract class StandInFixture : IDisposable
    {
        protected readonly string PersistentDataPath;
        private readonly string resourcesPath = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH");

        protected StandInFixture()
        {
            FrameLoop.Reset();
            this.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.PersistentDataPath);
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", this.PersistentDataPath);
        }

        public virtual void Dispose()
        {
            FrameLoop.Reset();
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", null);
            Environment.SetEnvironmentVariable("GAME_RESOURCES_PATH", this.resourcesPath);
            try { Directory.Delete(this.PersistentDataPath, true); } catch (IOException) { }
        }
    }
}
