using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Project.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Menu = Project.UI.TitleView.Menu;

namespace Game.Tests
{
    /// <summary>The out-game jobs (title, character select, chapter progress, action select, credit) and the flows that chain them through GameFlowManager.</summary>
    public class FlowTests : StandInFixture
    {
        public FlowTests()
        {
            this.UseOwnResources();
        }

        /// <summary>Chapter 1 of character 1 against character 2 (prologue 11, opening 12, first event 14), punishment 21, three phases
        /// drawing two cards each from fixed deck 1: shop, camp, event, normal battle, shop, boss battle (deck 2: event, boss
        /// battle, shop, camp). Battle lots: 1 draws battle 501; 3 draws 503 (502 has no chance).</summary>
        private void ChapterTables()
        {
            this.WriteTable("db_mst_chapter_table", new[] { 1, 1, 1, 3, 2, 11, 12, 13, 0, 21, 1, 0, 0, 0 });
            this.WriteTable("db_mst_chapter_phase_table", Enumerable.Range(1, 3).Select(p => new[] { p, 1, 1, p, 2, 1, 2, 3, 0, 0, 0, 0 }).ToArray());
            this.WriteTable("db_mst_chapter_battle_lot_table", new[] { 1, 1, 501 }, new[] { 3, 0, 502 }, new[] { 3, 2, 503 });
            this.WriteTable("db_mst_chapter_strategy_card_deck", new[] { 4, 5, 6, 1, 4, 3 }.Select((card, i) => new[] { 1, i + 1, card, 1 })
                .Concat(new[] { 6, 3, 4, 5 }.Select((card, i) => new[] { 2, i + 1, card, 1 })).ToArray());
            this.WriteTable("db_mst_chapter_event_table", new[] { 1, 1, 1, 14, 0 });
            this.WriteTable("db_mst_chapter_strategy_card", Enumerable.Range(1, 6).Select(id => new object[] { id, 101, 101, "", "", 0 }).ToArray());
        }

        /// <summary>Every character's system voices: its brand call, its title call, and its quit voice (shipped voice rows) for all the others.</summary>
        private void VoiceTable()
        {
            this.WriteTable("db_mst_system_voice", Enumerable.Range(1, 10)
                .Select(c => new[] { c, c * 10 + 1, c * 10 + 2 }.Concat(Enumerable.Repeat(c * 10 + 3, 16)).ToArray()).ToArray());
        }

        /// <summary>A text-id table whose every row names text 101.</summary>
        private void TextTable(string name)
        {
            this.WriteTable(name, Enumerable.Range(0, 40).Select(_ => new[] { 101 }).ToArray());
        }

        /// <summary>Runs frames until the scene is the active one and set up. The transition itself stops at
        /// ConfigScene.OnApply (its list items are scene content), after every scene's OnSetup has run.
        /// The stand-in's Animator has no controller, so no state carries the Idle tag that ends the
        /// animation transition's cover: its wait is ended each frame, as reaching Idle would.</summary>
        private static void WaitFor(string scene, Func<bool> ready = null)
        {
            var id = Enum.Parse<Framework.BaseScene.SceneID>(scene);
            var setUp = typeof(Framework.BaseScene).GetField("isCompleteSetUp", BindingFlags.NonPublic | BindingFlags.Instance);
            var cover = Handler<Project.UI.AnimationTransition>(Framework.SceneManager.I.Get<Project.Scene.TransitionScene>(), "animationTransition");
            Assert.True(FrameLoop.RunUntil(() =>
                {
                    cover.StopAllCoroutines();
                    return SceneManager.GetActiveScene().name == scene && Framework.SceneManager.I.Get(id) is Framework.BaseScene s && (ready ?? (() => (bool)setUp.GetValue(s)))();
                }, 900),
                scene + " not reached; loaded: " + string.Join(",", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name)) + "\n" + Errors);
            // A scene whose setup does not finish here is given the frames its load takes (fade, preload, loading).
            FrameLoop.RunUntil(null, ready == null ? 1 : 120);
        }

        /// <summary>What a title menu button does: the view hands the entry to the input controller's handler.</summary>
        private static void Choose(Menu menu)
        {
            Handler<Action<Menu>>(Framework.SceneManager.I.Get<Project.Scene.TitleScene>().TitleView, "onSelectedMenu")(menu);
        }

        private static T Handler<T>(object owner, string field)
        {
            return (T)Field(owner, field);
        }

        /// <summary>What the card view's OK button does with the hand card at idx, after checking its type. The card
        /// view's hand is laid out in OnApply, which the transition does not reach, so the card is made as it makes them.</summary>
        private static void UseCard(int idx, Project.Data.MasterChapterStrategyCard.CardType type)
        {
            var scene = Framework.SceneManager.I.Get<Project.Scene.ActionSelectScene>();
            Assert.Equal((int)type, scene.HandCardList[idx]);
            var card = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("StrategyCard")).GetComponent<Project.UI.StrategyCard>();
            card.ApplyParam(scene.HandCardList[idx]);
            Handler<Action<int, Project.UI.StrategyCard>>(scene.Input, "onUseCard")(idx, card);
        }

        [Fact]
        public void NewGameRunsFromTitleThroughCharacterSelectToActionSelect()
        {
            this.ChapterTables();
            this.VoiceTable();
            this.TextTable("db_mst_character_select_text");
            this.TextTable("db_mst_common_text");
            Boot();

            Choose(Menu.NewGame);
            WaitFor("Adventure");
            Assert.Equal(Project.Define.GameConfig.PrologueAdvID, DataManager.I.Cache.Local.AdventureID);

            // The adventure's end hands on to the flow: the prologue is done, so character select comes next.
            GameFlowManager.I.Exec();
            WaitFor("CharacterSelect");

            // The confirm view's positive button decides the card under the cursor: character 1.
            Handler<Action<int>>(Framework.SceneManager.I.Get<Project.Scene.CharacterSelectScene>().Input, "onDecidedCard")(1);
            Assert.Equal(1, DataManager.I.Cache.Game.CharacterID);
            Assert.Equal(11, DataManager.I.Cache.Local.AdventureID);

            GameFlowManager.I.Exec();
            WaitFor("ChapterProgress");
            // The chapter's event ends and hands on to the chapter progress flow the scene chose.
            GameFlowManager.I.Exec();
            WaitFor("Adventure");
            Assert.Equal(12, DataManager.I.Cache.Local.AdventureID);

            GameFlowManager.I.Exec();
            WaitFor("ActionSelect");
            Assert.Equal(Project.Data.GameCacheData.ContinuePointType.None, DataManager.I.Cache.Game.ContinuePoint);
            UseCard(0, Project.Data.MasterChapterStrategyCard.CardType.Shop);
            WaitFor("Shop", () => true);

            // The shop's end hands on to the flow: the next phase draws the next two cards. (Its progress
            // event needs the map prefab's phase positions, scene content, so only the load is waited for.)
            GameFlowManager.I.Exec();
            WaitFor("ActionSelect", () => Framework.SceneManager.I.Get<Project.Scene.ActionSelectScene>().HandCardList.Count > 0);
            Assert.Equal(2, DataManager.I.Cache.Game.Phase);
            Assert.Equal(new[] { 6, 1 }, Framework.SceneManager.I.Get<Project.Scene.ActionSelectScene>().HandCardList);
            Assert.True(DataManager.I.LoadSaveData());
            Assert.Equal(2, DataManager.I.Cache.Game.Phase);
        }

        [Fact]
        public void ContinueResumesTheSavedRunAtItsContinuePoint()
        {
            this.ChapterTables();
            this.VoiceTable();
            Boot();

            // Without a save, Continue is ignored and the title stays.
            Choose(Menu.Continue);
            FrameLoop.RunUntil(null, 60);
            Assert.Equal("Title", SceneManager.GetActiveScene().name);

            // A run saved at the start of chapter 1, then left in memory for another character.
            var game = DataManager.I.Cache.Game;
            game.SetupStartData(1);
            game.SetContinuePoint(Project.Data.GameCacheData.ContinuePointType.ChapterStart);
            DataManager.I.SaveAllData();
            game.SetupStartData(2);

            Choose(Menu.Continue);
            WaitFor("Adventure");
            Assert.Equal(1, DataManager.I.Cache.Game.CharacterID);
            Assert.Equal(12, DataManager.I.Cache.Local.AdventureID);
            Assert.Equal(new[] { 4, 5, 6, 1, 4, 3 }, DataManager.I.Cache.Game.StrategyDeck.CardIDList);
            GameFlowManager.I.Exec();
            WaitFor("ActionSelect");
            Assert.Equal(new[] { 4, 5 }, Framework.SceneManager.I.Get<Project.Scene.ActionSelectScene>().HandCardList);
        }

        /// <summary>A run of character 1 at phase 1 of chapter 1 with the given deck, in action select.</summary>
        private void StartActionSelect(int deckId)
        {
            this.ChapterTables();
            this.VoiceTable();
            Boot();
            DataManager.I.Cache.Game.SetupStartData(1);
            DataManager.I.Cache.Game.StrategyDeck.SetupDeck(DataManager.I.MasterChapterStrategyCardDeck.Get(deckId));
            Framework.SceneManager.I.TransitionScene(Framework.BaseScene.SceneID.ActionSelect);
            WaitFor("ActionSelect");
        }

        [Fact]
        public void AnEventCardPlaysItsAdventureAndRewardThenTheNextPhase()
        {
            this.StartActionSelect(2);

            UseCard(0, Project.Data.MasterChapterStrategyCard.CardType.Event);
            WaitFor("Adventure");
            Assert.Equal(1, DataManager.I.Cache.Game.EventCount);
            Assert.Equal(14, DataManager.I.Cache.Local.AdventureID);
            GameFlowManager.I.Exec();
            WaitFor("Reward", () => true);
            GameFlowManager.I.Exec();
            WaitFor("ActionSelect", () => Framework.SceneManager.I.Get<Project.Scene.ActionSelectScene>().HandCardList.Count > 0);
            Assert.Equal(2, DataManager.I.Cache.Game.Phase);
            Assert.Equal(new[] { 4, 5 }, Framework.SceneManager.I.Get<Project.Scene.ActionSelectScene>().HandCardList);
            Assert.Equal(new[] { 6 }, DataManager.I.Cache.Game.StrategyDeck.UseCardIDList);
        }

        [Fact]
        public void ABossCardDrawsItsBattleAndAWinIsSavedBeforeThePunishment()
        {
            this.StartActionSelect(2);

            UseCard(1, Project.Data.MasterChapterStrategyCard.CardType.BossBattle);
            WaitFor("Battle", () => true);
            Assert.Equal(503, DataManager.I.Cache.Local.BattleID);

            // The battle is won: the flow saves the run to resume after the boss, then turns to the chapter's
            // punishment (the stand-in's battle scene cannot be left: its OnFinish needs the battle's managers).
            GameFlowManager.I.Exec();
            Assert.Equal(21, DataManager.I.Cache.Local.PunishmentID);
            Assert.True(DataManager.I.LoadSaveData());
            Assert.Equal(Project.Data.GameCacheData.ContinuePointType.BossBattleAfter, DataManager.I.Cache.Game.ContinuePoint);
            Assert.Equal(1, DataManager.I.Cache.Game.Result.BossBattleWinCount);
        }

        [Fact]
        public void TitleExtraOpensOnlyOnceACharacterIsClearedAndExitQuitsOnConfirm()
        {
            this.VoiceTable();
            this.TextTable("db_mst_common_text");
            this.WriteTable("db_mst_dialog", Enumerable.Range(0, 20).Select(_ => new[] { 0, 101, 0, 0, 0, 101, 101, 0, 0 }).ToArray());
            Boot();

            Choose(Menu.Extra);
            FrameLoop.RunUntil(null, 60);
            Assert.Equal("Title", SceneManager.GetActiveScene().name);

            DataManager.I.Cache.System.GetCharacterStatusCacheData(1).SetGameClear(true);
            Choose(Menu.Extra);
            WaitFor("Extra", () => true);

            Framework.SceneManager.I.TransitionScene(Framework.BaseScene.SceneID.Title);
            WaitFor("Title", () => true);
            // The Dialog scene's manager is scene content: made here as its prefab, the quit dialog's two button texts with it.
            var manager = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("DialogManager")).GetComponent<DialogManager>();
            typeof(Project.UI.BaseDialog).GetField("buttonTextList", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(Handler<Project.UI.GameQuitConfirmDialog>(manager, "quitConfirmDialog"), new[] { new GameObject().AddComponent<UnityEngine.UI.Text>(), new GameObject().AddComponent<UnityEngine.UI.Text>() });
            Choose(Menu.Exit);
            var dialog = Handler<List<Project.UI.BaseDialog>>(DialogManager.I, "dialogList").OfType<Project.UI.GameQuitConfirmDialog>().Single();
            Handler<Action>(dialog, "onNegative")();
            Assert.False(Application.IsQuitRequested);
            Choose(Menu.Exit);
            dialog = Handler<List<Project.UI.BaseDialog>>(DialogManager.I, "dialogList").OfType<Project.UI.GameQuitConfirmDialog>().Last();
            Handler<Action>(dialog, "onPositive")();
            Assert.True(Application.IsQuitRequested);
        }

        [Fact]
        public void TheLastCharacterClearedSeesTheEpilogueAndCreditsThenTheResult()
        {
            // After chapter 1 comes the epilogue row (adventure 15).
            this.ChapterTables();
            this.WriteTable("db_mst_chapter_table", new[] { 1, 1, 1, 3, 2, 11, 12, 13, 0, 21, 1, 0, 0, 0 }, new[] { 2, 1, 2, 3, 3, 0, 0, 0, 15, 0, 1, 0, 0, 0 });
            this.VoiceTable();
            Boot();
            var system = DataManager.I.Cache.System;
            foreach (var id in Enumerable.Range(2, 9)) system.GetCharacterStatusCacheData(id).SetGameClear(true);
            DataManager.I.Cache.Game.SetupStartData(1);
            DataManager.I.Cache.Game.SetPhase(3);
            DataManager.I.Cache.Game.AddChapter();

            // What the boss flow's last step does after the chapter ending.
            Framework.SceneManager.I.TransitionScene(Framework.BaseScene.SceneID.ChapterProgress);
            WaitFor("ChapterProgress", () => true);
            GameFlowManager.I.Exec();
            WaitFor("Adventure");
            Assert.Equal(15, DataManager.I.Cache.Local.AdventureID);
            Assert.Equal(1, DataManager.I.Cache.Game.Phase);

            // The credits roll once and hand on to the result by themselves.
            GameFlowManager.I.Exec();
            WaitFor("Credit", () => true);
            WaitFor("Result", () => true);
            Assert.False(DataManager.I.Cache.Local.IsGameOver);
        }

        [Fact]
        public void AChapterStartsWithTheTutorialDeckOnlyWhileTheActionSelectTutorialIsUnfinished()
        {
            // The action select tutorial is chapter 1 of character 1, with deck 2.
            this.ChapterTables();
            this.WriteTable("db_mst_tutorial", new[] { 1, 1, 1, 2, 0, 0, 0, 0, 0, 0, 0 });
            Boot();
            DataManager.I.Cache.Game.SetupStartData(1);

            // What chapter progress hands on to when its event ends: a save at the chapter start, then the opening.
            GameFlowManager.I.ChangeFlow(GameFlowManager.FlowType.ChapterProgress);
            GameFlowManager.I.Exec();
            Assert.Equal(new[] { 6, 3, 4, 5 }, DataManager.I.Cache.Game.StrategyDeck.CardIDList);
            Assert.True(DataManager.I.LoadSaveData());
            Assert.Equal(Project.Data.GameCacheData.ContinuePointType.ChapterStart, DataManager.I.Cache.Game.ContinuePoint);

            TutorialManager.I.Finish(TutorialManager.TutorialType.ActionSelect);
            GameFlowManager.I.ChangeFlow(GameFlowManager.FlowType.ChapterProgress);
            GameFlowManager.I.ChangeGameFlowStep(1);
            GameFlowManager.I.Exec();
            Assert.Equal(new[] { 4, 5, 6, 1, 4, 3 }, DataManager.I.Cache.Game.StrategyDeck.CardIDList);
        }
    }
}