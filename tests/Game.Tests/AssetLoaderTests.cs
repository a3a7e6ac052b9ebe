using Project.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>AssetLoader on the catalog tables in Resources/Db (id 1001: Sound/Bgm/bgm_title).</summary>
    public class AssetLoaderTests : StandInFixture
    {
        [Fact]
        public void LoadedCatalogIdIsHandedBackAndOthersAreNull()
        {
            new GameObject("DataManager").AddComponent<DataManager>().LoadResourceMasterData();
            var loader = new GameObject("AssetLoader").AddComponent<AssetLoader>();

            loader.LoadAsset(1001);
            Assert.True(FrameLoop.RunUntil(() => !loader.IsLoading, 10));

            var clip = loader.GetAsset<AudioClip>(1001);
            Assert.NotNull(clip);
            Assert.Equal("bgm_title", clip.name);
            Assert.Same(clip, loader.GetAsset<AudioClip>(1001));
            Assert.Null(loader.GetAsset<Texture2D>(1001));
            // 2001 is in the catalog but was never loaded; 9999 is in no table.
            Assert.Null(loader.GetAsset<AudioClip>(2001));
            loader.LoadAsset(9999);
            Assert.Null(loader.GetAsset<AudioClip>(9999));
        }
    }
}
