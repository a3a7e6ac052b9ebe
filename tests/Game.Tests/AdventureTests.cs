using System.Collections.Generic;
using Project.App.Adventure;
using Project.Common;
using UnityEngine;
using Xunit;
using Command = Project.Data.AdventureScriptData.Command;

namespace Game.Tests
{
    public class AdventureTests : StandInFixture
    {
        /// <summary>The shipped adventure sound 1's BGM.</summary>
        private const int BgmRid = 10001;

        public AdventureTests()
        {
            this.UseOwnResources();
        }

        /// <summary>A script row: command, scenario, character, Def1-3, Def4, transition, still, sound, four messages.</summary>
        private static object[] Row(Command command, int character = 0, int def1 = 0, int def2 = 0, int transition = 0, int still = 0, int sound = 0, string message = "")
        {
            return new object[] { (int)command, 1, character, def1, def2, 0, "", transition, still, sound, message, message, message, message };
        }

        // Bg, MessageWindowShow, WaitTime and StopBgm had no entry in the command list before.
        private static readonly object[][] TestScript =
        {
            Row(Command.PlayBgm, sound: 1),
            Row(Command.Bg, def1: 300, still: 1),
            Row(Command.CompleteInitialize),
            Row(Command.FadeIn, def1: 300, transition: 1),
            Row(Command.MessageWindowShow, def1: 200),
            Row(Command.CharacterPortrait, character: 1, def1: 300),
            Row(Command.Message, character: 1, sound: 2, message: "Hello"),
            Row(Command.WaitTime, def1: 500),
            Row(Command.StopBgm),
            Row(Command.FadeOut, def1: 300, transition: 1),
            Row(Command.End),
        };

        /// <summary>The script (its rows name the shipped sound, still, transition and character rows), the managers as
        /// EntryPointScene makes them, and the adventure part as AdventureScene holds it, the script loaded and its assets
        /// loaded as AdventureScene.OnLoad loads them.</summary>
        private (AdventureManager, ScriptManager) StartScript(params object[][] rows)
        {
            this.WriteTable("adv_test", rows);

            new GameObject().AddComponent<DataManager>();
            new GameObject().AddComponent<AssetLoader>();
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("System/SoundManager"));
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("System/TextManager"));
            DataManager.I.LoadResourceMasterData();
            DataManager.I.LoadMasterData();

            var adv = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("AdventureManager")).GetComponent<AdventureManager>();
            var script = adv.gameObject.AddComponent<ScriptManager>();
            // The serialized link the scene sets; the stand-in fills only what it creates itself.
            Serialize(script, "advManager", adv);
            adv.Init();
            adv.Setup();
            script.LoadScript("adv_test");
            foreach (var rid in script.GetResourceIDList()) AssetLoader.I.LoadAsset(rid);
            Assert.True(FrameLoop.RunUntil(() => !AssetLoader.I.IsLoading, 10));
            return (adv, script);
        }

        [Fact]
        public void ScriptRunsEachRowInOrderToItsEnd()
        {
            var (adv, script) = this.StartScript(TestScript);
            adv.MessageView.SetActiveAutoMode(true);

            // The frame at which each row's work is first seen.
            var seen = new Dictionary<string, int>();
            void See(string what, bool now) { if (now && !seen.ContainsKey(what)) seen[what] = Time.frameCount; }
            for (int frame = 0; frame < 1000 && !script.IsEnd; frame++)
            {
                script.ExecScript();
                See("bgm", SoundManager.I.PlayingBgmRID == BgmRid);
                See("bg", adv.StillManager.IsPlaying);
                See("initialized", script.IsCompleteInitialize);
                See("fadeIn", adv.FadeManager.IsPlaying);
                See("window", adv.MessageView.IsPlayingFade);
                See("portrait", adv.CharacterManager.IsPlaying);
                See("message", adv.MessageList.Count == 1);
                See("bgmStopped", seen.ContainsKey("bgm") && SoundManager.I.PlayingBgmRID == -1);
                See("fadeOut", seen.ContainsKey("message") && adv.FadeManager.IsPlaying);
                FrameLoop.Step();
            }

            Assert.Empty(FrameLoop.Exceptions);
            Assert.True(script.IsEnd);
            int end = Time.frameCount;
            // PlayBgm does not hold the script, so Bg starts in the same frame; Bg holds it until
            // its fade ends; CompleteInitialize ends that frame's run, and FadeIn starts the next.
            Assert.Equal(seen["bgm"], seen["bg"]);
            Assert.True(seen["bg"] + 18 <= seen["initialized"]);
            Assert.Equal(seen["initialized"] + 1, seen["fadeIn"]);
            Assert.True(seen["fadeIn"] + 18 <= seen["window"]);
            Assert.True(seen["window"] + 12 <= seen["portrait"]);
            Assert.True(seen["portrait"] + 18 <= seen["message"]);
            // The message ends under auto mode, then WaitTime holds 0.5 s (30 frames).
            Assert.True(seen["message"] + 30 <= seen["bgmStopped"]);
            Assert.Equal(seen["bgmStopped"], seen["fadeOut"]);
            Assert.True(seen["fadeOut"] + 18 <= end);
            Assert.Equal("Hello", adv.MessageList[0].Message);
            Assert.NotNull(adv.CharacterManager.GetCharacterPortrait(1));
        }

        [Fact]
        public void SkipModeSkipsEveryRowWithoutWaiting()
        {
            var (adv, script) = this.StartScript(TestScript);
            adv.MessageView.SetActiveSkipMode(true);
            Assert.True(adv.IsSkip);

            Assert.True(FrameLoop.RunUntil(() => { script.ExecScript(); return script.IsEnd; }, 1000));

            Assert.Empty(FrameLoop.Exceptions);
            // Fades and the wait (1.6 s, 96 frames, in all) end at once: a frame per row that holds
            // the script, and the message its two steps, shown then ended.
            Assert.True(Time.frameCount < 20, "frames: " + Time.frameCount);
            Assert.Equal("Hello", adv.MessageList[0].Message);
            Assert.Equal(-1, SoundManager.I.PlayingBgmRID);
            Assert.False(adv.FadeManager.IsPlaying);
        }

        [Fact]
        public void APortraitFirstShownWithoutWaitingIsLoadedWithTheScript()
        {
            var (adv, script) = this.StartScript(
                Row(Command.CharacterPortraitNoWait, character: 1, def2: 50),
                Row(Command.End));
            // The characters' voice settings, as the boot applies them.
            DataManager.I.LoadDefaultSaveData();

            script.ExecScript();

            Assert.True(script.IsEnd);
            Assert.NotNull(adv.CharacterManager.GetCharacterPortrait(1));
        }

        [Fact]
        public void MovesAndWindowFadesOfNoLengthEndInNormalAndSkipMode()
        {
            var rows = new[]
            {
                Row(Command.CharacterPortrait, character: 1),
                Row(Command.CharacterMove, character: 1, def2: 50),
                Row(Command.WaitCharacter),
                Row(Command.MessageWindowShow),
                Row(Command.End),
            };
            foreach (var skip in new[] { false, true })
            {
                var (adv, script) = this.StartScript(rows);
                adv.MessageView.SetActiveSkipMode(skip);

                Assert.True(FrameLoop.RunUntil(() => { script.ExecScript(); return script.IsEnd; }, 60), "skip " + skip + ": row " + Field(script, "readIdx"));
                Assert.False(adv.CharacterManager.IsPlaying);
                Assert.False(adv.MessageView.IsPlayingFade);
                FrameLoop.Reset();
            }
        }

        [Fact]
        public void ASkippedMoveEndsAtItsTarget()
        {
            var (adv, script) = this.StartScript(
                Row(Command.CharacterPortrait, character: 1),
                Row(Command.CharacterMove, character: 1, def1: 300, def2: 50),
                Row(Command.CharacterMoveFadeIn, character: 1, def1: 300, def2: 50),
                Row(Command.End));
            adv.MessageView.SetActiveSkipMode(true);

            Assert.True(FrameLoop.RunUntil(() => { script.ExecScript(); return script.IsEnd; }, 60));

            Assert.Empty(FrameLoop.Exceptions);
            Assert.Equal(1f, adv.CharacterManager.GetCharacterPortrait(1).transform.position.x, 3);
            FrameLoop.RunUntil(null, 30);
            Assert.Equal(1f, adv.CharacterManager.GetCharacterPortrait(1).transform.position.x, 3);
        }

        [Fact]
        public void AFadeStartedFromAFadesFinishIsStoppedByTheNextFade()
        {
            // A sprite under a fader, as a portrait, icon or still holds them.
            var root = new GameObject();
            var sprite = root.AddComponent<SpriteRenderer>();
            var fader = root.AddComponent<Project.Component.SpriteRendererFader>();
            Serialize(fader, "targetRoot", root.transform);
            fader.Init();

            // A fade-in chains a fade-out from its finish; a fade-in during that fade-out replaces it.
            fader.FadeIn(0.1f, () => fader.FadeOut(0.5f, null));
            FrameLoop.RunUntil(null, 10);
            fader.FadeIn(0.1f, null);
            FrameLoop.RunUntil(null, 60);

            Assert.False(fader.IsPlaying);
            Assert.Equal(1f, sprite.color.a);
        }

        [Fact]
        public void TheBacklogListsTheMessagesNewestSelectedAndTheCursorMovesToTheOlder()
        {
            // The first message has no voice (sound 0 has no row), the second ends in a tag.
            var (adv, script) = this.StartScript(
                Row(Command.MessageWindowShow),
                Row(Command.Message, character: 1, message: "First"),
                Row(Command.Message, character: 1, sound: 2, message: "<color=#ff0000>Second</color>"),
                Row(Command.End));
            // The input device changing tells the scenes.
            new GameObject().AddComponent<Framework.SceneManager>();
            new GameObject().AddComponent<InputManager>();
            adv.MessageView.SetActiveAutoMode(true);
            Assert.True(FrameLoop.RunUntil(() => { script.ExecScript(); return script.IsEnd; }, 600));
            adv.MessageView.SetActiveAutoMode(false);

            ((UnityEngine.UI.Button)Field(adv.MessageView, "logButton")).onClick.Invoke();
            FrameLoop.RunUntil(null, 30);
            Assert.Equal(2, ((System.Collections.IList)Field(adv.BackLogView, "listItemList")).Count);
            Assert.Equal("<color=#ff0000>Second</color>", adv.BackLogView.SelectMessageData.Message);
            Input.PressOnFrame(KeyCode.W, Time.frameCount + 1);
            FrameLoop.RunUntil(null, 2);

            Assert.Empty(FrameLoop.Exceptions);
            Assert.Equal("First", adv.BackLogView.SelectMessageData.Message);
        }

        [Fact]
        public void AThumbnailMessagePlaysTheVoiceOfItsRowsCharacter()
        {
            // The shipped row 11 speaks for character 3, and sound 3 is a voice.
            var (adv, script) = this.StartScript(
                Row(Command.ThumbnailMessage, character: 11, sound: 3, message: "Hello"),
                Row(Command.End));
            // The characters' voice settings, as the boot applies them.
            DataManager.I.LoadDefaultSaveData();

            script.ExecScript();

            Assert.Empty(FrameLoop.Exceptions);
            Assert.Equal(3, adv.MessageList[0].CharacterID);
            Assert.True(SoundManager.I.IsPlayingVoice());
        }
    }
}
