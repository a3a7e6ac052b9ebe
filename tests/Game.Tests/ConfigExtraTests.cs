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

        private static string Text(object view, string field)
        {
            return ((UnityEngine.UI.Text)Field(view, field)).text;
        }

        /// <summary>The item buttons a page shows.</summary>
        private static int Shown(Component view)
        {
            return ((System.Collections.IEnumerable)Field(view, "buttonList")).Cast<Component>().Count(b => b.gameObject.activeSelf);
        }

        private static void Press(KeyCode key)
        {
            Input.PressOnFrame(key, Time.frameCount + 1);
            FrameLoop.RunUntil(null, 3);
        }

        [Fact]
        public void ConfigChangesSystemSoundAndVoiceSettingsAndSavesThemOnBack()
        {
            Boot(true);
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
            Boot(true);
            var scene = Framework.SceneManager.I.Get<ConfigScene>();
            var input = (Project.App.Config.ConfigInputController)Field(scene, "input");
            Func<int, string> master = id => DataManager.I.MasterText.Get(id);
            scene.OpenConfig();
            Assert.True(FrameLoop.RunUntil(() => Field(input, "state").ToString() == "System", 300), Errors);

            // RB twice: the guide, on its first item (keyboard, one line); right turns to the second (gamepad) and shows its page.
            Press(KeyCode.X); Press(KeyCode.X);
            Assert.True(FrameLoop.RunUntil(() => Field(input, "state").ToString() == "Guide", 120), Errors);
            var guide = scene.MainView.GuideView;
            var pages = (List<ConfigGuidePageView>)Field(guide, "pageList");
            Assert.Equal((master(4301), true, false), (Text(guide, "titleText"), pages[0].gameObject.activeSelf, pages[1].gameObject.activeSelf));
            Press(KeyCode.D);
            Assert.Equal((master(4302), false, true, master(4312)),
                (Text(guide, "titleText"), pages[0].gameObject.activeSelf, pages[1].gameObject.activeSelf, ((UnityEngine.UI.Text[])Field(pages[1], "guideTextList"))[0].text));

            // RB: the help, on its first topic (battle, two pages with a picture each); right turns to the second page.
            Press(KeyCode.X);
            Assert.True(FrameLoop.RunUntil(() => Field(input, "state").ToString() == "Help", 120), Errors);
            var help = scene.MainView.HelpView;
            Assert.Equal(("1 / 2", master(4211)), (Text(help, "pageText"), Text(help, "messageText")));
            Press(KeyCode.D);
            Assert.Equal(("2 / 2", master(4212)), (Text(help, "pageText"), Text(help, "messageText")));
        }

        [Fact]
        public void TheExtraMenuOpensEachPageOnItsRowsAndBackReturnsToIt()
        {
            Boot(true);
            var extra = Enter<ExtraScene>(Framework.BaseScene.SceneID.Extra);
            Assert.Equal(DataManager.I.MasterText.Get(4001), Text(extra.ExtraView, "extraTitleText"));

            // Each entry as its menu button hands it on, its page taking input on character 1 (or every unit and track).
            var pages = new (ExtraView.Menu, Framework.BaseScene.SceneID, Func<object, object>)[]
            {
                (ExtraView.Menu.Profile, Framework.BaseScene.SceneID.ExtraProfile, s => Text(Field(Field(s, "profileView"), "profileView"), "cvNameText")),
                (ExtraView.Menu.Story, Framework.BaseScene.SceneID.ExtraStory, s => Shown(((ExtraStoryScene)s).StoryView)),
                (ExtraView.Menu.Album, Framework.BaseScene.SceneID.ExtraAlbum, s => Shown(((ExtraAlbumScene)s).AlbumView)),
                (ExtraView.Menu.Voice, Framework.BaseScene.SceneID.ExtraVoice, s => Shown(((ExtraVoiceScene)s).VoiceView)),
                (ExtraView.Menu.UnitCard, Framework.BaseScene.SceneID.ExtraUnitCard, s => ((NewUnitListView)Field(((ExtraUnitCardScene)s).CardView, "unitListView")).CardList.Count),
                (ExtraView.Menu.Sound, Framework.BaseScene.SceneID.ExtraSound, s => Shown(((ExtraSoundScene)s).SoundView)),
            };
            var seen = new List<object>();
            foreach (var (menu, id, rows) in pages)
            {
                ((Action<ExtraView.Menu>)Field(extra.ExtraView, "onSelectedMenu"))(menu);
                var page = Taking(id);
                seen.Add(rows(page));
                Press(KeyCode.Backspace);
                extra = (ExtraScene)Taking(Framework.BaseScene.SceneID.Extra);
            }
            Assert.Equal(new object[] { DataManager.I.MasterText.Get(4110), 3, 1, 3, 12, 2 }, seen);
        }

        [Fact]
        public void ExtraAlbumShowsAClearedCharactersCastleOnItsTwoPagesThenCloses()
        {
            Boot(true);
            DataManager.I.Cache.System.GetCharacterStatusCacheData(1).SetGameClear(true);
            var scene = Enter<ExtraAlbumScene>(Framework.BaseScene.SceneID.ExtraAlbum);
            // The castle set's two page images, as the scene file holds them.
            var pages = new[] { new GameObject().AddComponent<UnityEngine.UI.Image>(), new GameObject().AddComponent<UnityEngine.UI.Image>() };
            foreach (var page in pages) page.transform.SetParent(scene.StillView.transform);
            Serialize(Field(scene.StillView, "CastleUnitStillSet"), "stillImageList", pages);
            Func<(string, bool, bool)> shown = () => (pages.Single(p => p.gameObject.activeSelf).sprite.name, pages[0].gameObject.activeSelf, scene.StillView.gameObject.activeSelf);

            // Character 1's only album is its castle: Enter opens it on the castle, again on the broken castle, again closes.
            Press(KeyCode.Return);
            Assert.True(FrameLoop.RunUntil(() => InputState(scene) == "StillView", 120), Errors);
            Assert.Equal(("album_castle_normal", true, true), shown());
            Press(KeyCode.Return);
            Assert.Equal(("album_castle_break", false, true), shown());
            Press(KeyCode.Return);
            Assert.True(FrameLoop.RunUntil(() => InputState(scene) == "StillSelect", 120), Errors);
            Assert.False(scene.StillView.gameObject.activeSelf);
        }

        [Fact]
        public void ExtraStoryPlaysAReadStoryAndComesBackToIt()
        {
            Boot(true);
            var scene = Enter<ExtraStoryScene>(Framework.BaseScene.SceneID.ExtraStory);

            // Character 1's first story is chapter 1's opening (adventure 11): unread, Enter plays nothing.
            Press(KeyCode.Return);
            FrameLoop.RunUntil(null, 30);
            Assert.Equal("ExtraStory", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

            // Read (as an adventure's end reads it), Enter plays it; its end comes back to the story page on it.
            DataManager.I.Cache.System.Extra.ReadAdv(11);
            Press(KeyCode.Return);
            // Its transition stops at the new Config scene's OnApply (those rows are scene content), once the Adventure is set up.
            Assert.True(FrameLoop.RunUntil(() => Framework.SceneManager.I.Get(Framework.BaseScene.SceneID.Adventure) is Framework.BaseScene adventure && IsSetUp(adventure), 600), Errors);
            Assert.Equal(11, DataManager.I.Cache.Local.AdventureID);
            GameFlowManager.I.Exec();
            scene = (ExtraStoryScene)Taking(Framework.BaseScene.SceneID.ExtraStory);
            Assert.Equal(11, scene.StoryView.SelectButtonID);
        }

        [Fact]
        public void ExtraUnitCardOpensAnUnlockedUnitsDetailAndTurnsToTheNext()
        {
            Boot(true);
            // The unit prefab's skeleton with its wait animation, as that prefab holds it (the stand-in's carries the unit alone).
            var unit = Resources.Load<GameObject>("Battle/Unit/Prefab/BattleUnit");
            var skeleton = new GameObject("Skeleton").AddComponent<Spine.Unity.SkeletonAnimation>();
            skeleton.transform.SetParent(unit.transform);
            skeleton.skeletonDataAsset.GetSkeletonData(true).Animations.Add(new Spine.Animation("wait", 1f));
            var controller = unit.AddComponent<Project.App.Battle.UnitSkeletonController>();
            Serialize(controller, "skeleton", skeleton);
            Serialize(controller, "skeletonRenderer", skeleton);
            var scene = Enter<ExtraUnitCardScene>(Framework.BaseScene.SceneID.ExtraUnitCard);
            var name = (UnityEngine.UI.Text)Field(Field(scene.DetailView, "detailView"), "nameText");

            // The first card, unit 1, is unlocked from the start: Enter opens its detail; right turns to the next unlocked unit.
            Press(KeyCode.Return);
            Assert.True(FrameLoop.RunUntil(() => InputState(scene) == "UnitDetail", 120), Errors);
            Assert.Equal((1, DataManager.I.MasterText.Get(DataManager.I.MasterUnit.Get(1).NameTextID)), (scene.CardView.SelectUnitData.ID, name.text));
            Press(KeyCode.D);
            Assert.True(FrameLoop.RunUntil(() => InputState(scene) == "UnitDetail", 120), Errors);
            Assert.Equal((2, DataManager.I.MasterText.Get(DataManager.I.MasterUnit.Get(2).NameTextID)), (scene.CardView.SelectUnitData.ID, name.text));
        }

        [Fact]
        public void ExtraProfileShowsACharactersProfileUpToItsLevelAndTurnsToTheNext()
        {
            Boot(true);
            var scene = Enter<ExtraProfileScene>(Framework.BaseScene.SceneID.ExtraProfile);
            var view = (ExtraProfileView)Field(scene, "profileView");
            var profile = Field(view, "profileView");
            Func<string, string> info = row => Text(Field(profile, row), "profileText") + "|" + Text(Field(profile, row), "lockText");

            // Character 1 at level 1: its height shows, its three sizes wait for level 2.
            Assert.Equal((DataManager.I.MasterText.Get(101), DataManager.I.MasterText.Get(4101) + "|", "|" + string.Format(DataManager.I.MasterText.Get(4002), 2)),
                (Text(view, "nameText"), info("height"), info("bwh")));
            // Character 2 chosen in the header (its button hands on its one-based place): its profile.
            ((Action<int>)Field(scene.HeaderView, "onChangedCursor"))(2);
            Assert.True(FrameLoop.RunUntil(() => Text(view, "nameText") == DataManager.I.MasterText.Get(102), 120), Errors);
        }

        [Fact]
        public void ExtraSoundPlaysAPlayedTrackAndPausesItOnASecondPress()
        {
            // Track 1 is the title BGM (RID 1001), track 2 the extra menu's, never played.
            Boot(true);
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
