using System.Linq;
using Project.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>System-side jobs (extra voice, achievements, the chapter progress check portal), each through the game's own path.</summary>
    public class SystemSideTests : StandInFixture
    {
        public SystemSideTests()
        {
            this.UseOwnResources();
        }

        [Fact]
        public void ExtraVoicePlaysTheVoiceItsRowNames()
        {
            Boot();
            DataManager.I.Cache.System.GetCharacterStatusCacheData(1).SetGameClear(true);

            Framework.SceneManager.I.TransitionScene(Framework.BaseScene.SceneID.ExtraVoice);
            var scene = (Project.Scene.ExtraVoiceScene)null;
            Assert.True(FrameLoop.RunUntil(() => (scene = Framework.SceneManager.I.Get<Project.Scene.ExtraVoiceScene>()) != null
                && !SceneManager.GetSceneByName("Title").isLoaded && TransitionEnded, 600),
                string.Join("\n", FrameLoop.Exceptions));
            FrameLoop.Step();
            SoundManager.I.StopAllVoice();

            // Enter on the first line of the cleared character: extra voice row 1 names voice 11 (RID 3011, character 1's brand call).
            Input.PressOnFrame(KeyCode.Return, Time.frameCount + 1);
            Assert.True(FrameLoop.RunUntil(() => Object.FindObjectsOfType<AudioSource>().Any(s => s.isPlaying && s.clip.name == "voice_c01_brand_call"), 60), Errors);
        }

        [Fact]
        public void AStoryReadThatCompletesItsAchievementGroupUnlocksItsSteamNameAndAResetClearsIt()
        {
            Boot();
            AchievementManager.I.ResetAllAchievement();
            var extra = DataManager.I.Cache.System.Extra;

            // Achievement 1's group is the prologue (1) and the epilogue (31); an adventure's end reads its story so.
            extra.ReadAdv(1);
            Assert.Empty(Steamworks.SteamUserStats.Achieved);
            extra.ReadAdv(31);
            Assert.Equal(new[] { "READ_PROLOGUE_AND_EPILOGUE" }, Steamworks.SteamUserStats.Achieved);

            AchievementManager.I.ResetAllAchievement();
            Assert.Empty(Steamworks.SteamUserStats.Achieved);
        }

        [Fact]
        public void TheChapterProgressCheckPortalGetsItsSceneBackAfterTheEvent()
        {
            Boot();

            // What the portal's start button does, on the data the portal marked as test data: chapter 1 of character 1.
            DataManager.I.Cache.Local.SetTest(true);
            DataManager.I.Cache.Game.SetCharacterID(1);
            DataManager.I.Cache.Game.SetChapter(1);
            GameFlowManager.I.ChangeFlow(GameFlowManager.FlowType.Test_ChapterProgressCheckPortal);
            GameFlowManager.I.Exec();
            Assert.True(FrameLoop.RunUntil(() => Framework.SceneManager.I.Get<Project.Scene.ChapterProgressScene>() != null && !SceneManager.GetSceneByName("Title").isLoaded, 600));
            FrameLoop.RunUntil(null, 10);

            // The event's end hands on to the flow, which in test mode is still the portal's.
            GameFlowManager.I.Exec();
            Assert.True(FrameLoop.RunUntil(() => SceneManager.GetSceneByName("ChapterProgressCheckPortal").isLoaded, 600), string.Join("\n", FrameLoop.Exceptions));
        }
    }
}
