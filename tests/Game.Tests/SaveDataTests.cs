/*
 * Checks the encrypted save through DataManager. With no save file, loading fails and nothing is
 * written. After values are set in the system, game, config and tutorial caches and saved, a
 * freshly started manager reads them back. Each manager has its master data loaded before any save
 * is read.
 */
using System.IO;
using Project.Common;
using Project.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The encrypted save through DataManager, in the fixture's temporary persistent-data folder.</summary>
    public class SaveDataTests : StandInFixture
    {
        /// <summary>
        /// Creates a manager, initializes it and loads its master data, in that order, before a
        /// test touches saves.
        /// </summary>
        private static DataManager StartDataManager()
        {
            var data = new GameObject("DataManager").AddComponent<DataManager>();
            data.Init();
            data.LoadMasterData();
            return data;
        }

        [Fact]
        public void WithNoSaveFileLoadFailsAndTheDefaultSaveIsUsed()
        {
            var data = StartDataManager();

            Assert.False(data.LoadSaveData());
            data.LoadDefaultSaveData();

            Assert.False(data.ExistsGameContinueSaveData());
            // A failed load followed by a switch to defaults writes no file into the
            // persistent-data folder.
            Assert.Empty(Directory.GetFiles(this.PersistentDataPath));
        }

        [Fact]
        public void SavedCacheValuesComeBackInAFreshLoad()
        {
            // Save shows the saving mark of the Loading scene.
            var scenes = new GameObject("SceneManager").AddComponent<Framework.SceneManager>();
            // Loading is added and a frame stepped so that the scene exists when SaveAllData shows
            // its saving mark.
            scenes.AddScene("Loading");
            FrameLoop.Step();

            var data = StartDataManager();
            data.LoadDefaultSaveData();
            data.Cache.System.SetPlayerRank(7);
            data.Cache.System.GetCharacterStatusCacheData(2).SetGameClear(true);
            data.Cache.Game.SetCharacterID(3);
            data.Cache.Game.AddMoney(1200);
            // A deck over the maximum, as a reward leaves it before a card is deleted.
            for (int i = 0; i <= Project.Define.GameConfig.DeckNumMax; i++) data.Cache.Game.AddUnit(1, 1);
            data.Cache.Game.SetContinuePoint(Project.Data.GameCacheData.ContinuePointType.BossBattleAfter);
            data.Cache.Config.Sound.SetBgmVolume(30);
            data.Cache.Tutorial.SetFinishedShop(true);
            data.SaveAllData();

            Assert.True(scenes.Get<LoadingScene>().IsSaving);
            var file = Path.Combine(this.PersistentDataPath, "savedata");
            // The field name does not appear in the file's text, so the save is not stored as
            // plain text.
            Assert.DoesNotContain("playerRank", File.ReadAllText(file));

            FrameLoop.Reset();
            var fresh = StartDataManager();
            Assert.True(fresh.LoadSaveData());

            Assert.Equal(7, fresh.Cache.System.PlayerRank);
            Assert.True(fresh.Cache.System.GetCharacterStatusCacheData(2).IsGameClear);
            // Only character 2 was marked clear, so the clear count is 1.
            Assert.Equal(1, fresh.Cache.System.ClearCharacterNum);
            Assert.Equal(3, fresh.Cache.Game.CharacterID);
            Assert.Equal(1200, fresh.Cache.Game.Money);
            Assert.Equal(30, fresh.Cache.Config.Sound.BgmVolume);
            Assert.True(fresh.Cache.Tutorial.IsFinishedShop);
            Assert.False(fresh.Cache.Tutorial.IsFinishedCamp);
            // The continue point set before saving makes a continue save present after the reload.
            Assert.True(fresh.ExistsGameContinueSaveData());
            Assert.Equal(Project.Define.GameConfig.DeckNumMax + 1, fresh.Cache.Game.BattleDeck.UnitList.Count);
            Assert.Equal(Project.Data.GameCacheData.ContinuePointType.BossBattleAfter, fresh.Cache.Game.ContinuePoint);

            // A new game leaves the last run's continue point behind.
            fresh.Cache.Game.SetupStartData(1);
            Assert.Equal(Project.Data.GameCacheData.ContinuePointType.None, fresh.Cache.Game.ContinuePoint);
        }
    }
}
