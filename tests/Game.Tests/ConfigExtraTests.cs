using System;
using System.Collections.Generic;
using System.Linq;
using Project.Common;
using Project.Scene;
using Project.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Config, extra, profile, debug scenes and check portals, through the game's own scenes.</summary>
    public class ConfigExtraTests : StandInFixture
    {
        public ConfigExtraTests()
        {
            this.UseOwnResources();
        }

        private static T Child<T>(Component parent) where T : Component
        {
            var item = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(typeof(T).Name), parent.transform).GetComponent<T>();
            return item;
        }

        /// <summary>
        /// A page's rows as the Config scene file holds them: a button (ids from 1) and a list item
        /// per row; the stand-in leaves both lists empty.
        /// </summary>
        private static ConfigListItem[] Rows(Component view, object buttonGroup, int count, params SelectableButton[] given)
        {
            var buttons = (List<SelectableButton>)Field(buttonGroup, "buttonList");
            for (int i = 0; i < count; i++)
            {
                var button = i < count - given.Length ? new GameObject("Button").AddComponent<SelectableButton>() : given[i - (count - given.Length)];
                button.transform.SetParent(view.transform);
                button.id = i + 1;
                buttons.Add(button);
            }
            return Enumerable.Range(0, count).Select(_ => Child<ConfigListItem>(view)).ToArray();
        }

        /// <summary>Boots to the Title; the Config scene it loads gets its page rows before its setup.</summary>
        private static new void Boot()
        {
            FrameLoop.RunInitializers(typeof(Framework.ProjectInitializer).Assembly);
            var config = (ConfigScene)null;
            Assert.True(FrameLoop.RunUntil(() => (config = Framework.SceneManager.I?.Get<ConfigScene>()) != null, 1200), string.Join("\n", FrameLoop.Exceptions));
            var main = config.MainView;
            var system = main.SystemView;
            Serialize(system, "itemList", Rows(system, Field(system, "buttonGroup"), 7, (SelectableButton)Field(system, "laungaugeButton"), (SelectableButton)Field(system, "windowModeButton")));
            var sound = main.SoundView;
            Serialize(sound, "itemList", Rows(sound, Field(sound, "buttonGroup"), 4).ToList());
            var voice = (ConfigCharaVoiceListItem)Field(sound, "charaVoicePrefab");
            Serialize(voice, "buttonList", new[] { new GameObject("Adv").AddComponent<SelectableButton>(), new GameObject("Sys").AddComponent<SelectableButton>() });
            foreach (var b in voice.ButtonList) b.transform.SetParent(voice.transform);
            Serialize(voice, "itemList", new[] { Child<ConfigListItem>(voice), Child<ConfigListItem>(voice) });
            Assert.True(FrameLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetSceneByName("Title").isLoaded && !UnityEngine.SceneManagement.SceneManager.GetSceneByName("Splash").isLoaded, 1200),
                string.Join("\n", FrameLoop.Exceptions));
            FrameLoop.RunUntil(null, 60);
        }

        /// <summary>Goes to the scene as the Extra menu does and waits until it takes input.</summary>
        private static T Enter<T>(Framework.BaseScene.SceneID id) where T : Framework.BaseScene
        {
            Framework.SceneManager.I.TransitionScene(id);
            var scene = (T)null;
            Assert.True(FrameLoop.RunUntil(() => (scene = Framework.SceneManager.I.Get<T>()) != null
                && !UnityEngine.SceneManagement.SceneManager.GetSceneByName("Title").isLoaded && !Framework.SceneManager.I.Get<TransitionScene>().SingleColorTransition.IsActive, 600),
                string.Join("\n", FrameLoop.Exceptions));
            FrameLoop.Step();
            return scene;
        }

        private static void Press(KeyCode key)
        {
            Input.PressOnFrame(key, Time.frameCount + 1);
            FrameLoop.RunUntil(null, 3);
        }

        [Fact]
        public void ConfigChangesSystemSoundAndVoiceSettingsAndSavesThemOnBack()
        {
            Boot();
            var scene = Framework.SceneManager.I.Get<ConfigScene>();
            var input = (Project.App.Config.ConfigInputController)Field(scene, "input");
            var cache = DataManager.I.Cache.Config;
            int textSpeed = cache.System.TextSpeed, master = cache.Sound.MasterVolume;
            bool skip = cache.System.AlreadyReadSkip;

            // What the Title's config menu does.
            var closed = false;
            scene.OpenConfig();
            scene.OnClosedConfig(() => closed = true);
            Assert.True(FrameLoop.RunUntil(() => Field(input, "state").ToString() == "System", 300), string.Join("\n", FrameLoop.Exceptions));

            // System page: message speed one up, then the already-read skip (row 4) turned over.
            Press(KeyCode.D);
            Assert.Equal(textSpeed + 1, cache.System.TextSpeed);
            Press(KeyCode.S); Press(KeyCode.S); Press(KeyCode.S);
            Press(KeyCode.D);
            Assert.Equal(!skip, cache.System.AlreadyReadSkip);

            // Next page (RB): sound. Master volume one up reaches the mixer.
            Press(KeyCode.X);
            Assert.True(FrameLoop.RunUntil(() => Field(input, "state").ToString() == "Sound", 120), string.Join("\n", FrameLoop.Exceptions));
            Press(KeyCode.D);
            Assert.Equal(master + 1, cache.Sound.MasterVolume);
            Assert.Equal((master + 1) / 100f, UnityEngine.Object.FindObjectsOfType<Framework.SoundMixer>().Single(m => m.name == "masterMixer").GetVolume(), 3);
            // Row 5 is the first character's adventure voice: muted.
            Press(KeyCode.S); Press(KeyCode.S); Press(KeyCode.S); Press(KeyCode.S);
            Press(KeyCode.D);
            Assert.True(cache.Sound.GetCharaVoiceCacheData(1).IsMuteAdventureVoice);

            // Back saves the config and closes.
            Press(KeyCode.Backspace);
            Assert.True(FrameLoop.RunUntil(() => closed, 300), string.Join("\n", FrameLoop.Exceptions));
            Assert.True(DataManager.I.LoadSaveData());
            cache = DataManager.I.Cache.Config;
            Assert.Equal((textSpeed + 1, !skip, master + 1, true),
                (cache.System.TextSpeed, cache.System.AlreadyReadSkip, cache.Sound.MasterVolume, cache.Sound.GetCharaVoiceCacheData(1).IsMuteAdventureVoice));
        }

        [Fact]
        public void ConfigGuideAndHelpTurnAPage()
        {
            Boot();
            var scene = Framework.SceneManager.I.Get<ConfigScene>();
            var input = (Project.App.Config.ConfigInputController)Field(scene, "input");
            Func<object, string, string> text = (view, field) => ((UnityEngine.UI.Text)Field(view, field)).text;
            Func<int, string> master = id => DataManager.I.MasterText.Get(id);
            scene.OpenConfig();
            Assert.True(FrameLoop.RunUntil(() => Field(input, "state").ToString() == "System", 300), Errors);

            // RB twice: the guide, on its first item (keyboard, one line); right turns to the second (gamepad) and shows its page.
            Press(KeyCode.X); Press(KeyCode.X);
            Assert.True(FrameLoop.RunUntil(() => Field(input, "state").ToString() == "Guide", 120), Errors);
            var guide = scene.MainView.GuideView;
            var pages = (List<ConfigGuidePageView>)Field(guide, "pageList");
            Assert.Equal((master(4301), true, false), (text(guide, "titleText"), pages[0].gameObject.activeSelf, pages[1].gameObject.activeSelf));
            Press(KeyCode.D);
            Assert.Equal((master(4302), false, true, master(4312)),
                (text(guide, "titleText"), pages[0].gameObject.activeSelf, pages[1].gameObject.activeSelf, ((UnityEngine.UI.Text[])Field(pages[1], "guideTextList"))[0].text));

            // RB: the help, on its first topic (battle, two pages with a picture each); right turns to the second page.
            Press(KeyCode.X);
            Assert.True(FrameLoop.RunUntil(() => Field(input, "state").ToString() == "Help", 120), Errors);
            var help = scene.MainView.HelpView;
            Assert.Equal(("1 / 2", master(4211)), (text(help, "pageText"), text(help, "messageText")));
            Press(KeyCode.D);
            Assert.Equal(("2 / 2", master(4212)), (text(help, "pageText"), text(help, "messageText")));
        }

        [Fact]
        public void ExtraSoundPlaysAPlayedTrackAndPausesItOnASecondPress()
        {
            // Track 1 is the title BGM (RID 1001), track 2 the extra menu's, never played.
            Boot();
            DataManager.I.Cache.System.Extra.PlayedBgmFromRid(1001);
            var scene = Enter<ExtraSoundScene>(Framework.BaseScene.SceneID.ExtraSound);
            var buttons = (List<ExtraSoundItemButton>)Field(scene.SoundView, "buttonList");
            Func<int, string> icons = i => (((GameObject)Field(buttons[i], "playIconObj")).activeSelf ? "play" : "") + (((GameObject)Field(buttons[i], "pauseIconObj")).activeSelf ? "pause" : "");

            Press(KeyCode.Return);
            FrameLoop.RunUntil(null, 5);
            Assert.Equal(1001, SoundManager.I.PlayingBgmRID);
            Assert.Equal(("play", ""), (icons(0), icons(1)));
            Press(KeyCode.Return);
            Assert.Equal(("pause", ""), (icons(0), icons(1)));
        }
    }
}
