using System;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>Runs frames until the scene is the active one and set up. Unless SceneContent gives the Config scene its
        /// rows, the transition itself stops at ConfigScene.OnApply (its list items are scene content), after every scene's OnSetup has run.
        /// The stand-in's Animator has no controller, so no state carries the Idle tag that ends the
        /// animation transition's cover: its wait is ended each frame, as reaching Idle would.</summary>
        private static void WaitFor(string scene, Func<bool> ready = null)
        {
            var id = Enum.Parse<Framework.BaseScene.SceneID>(scene);
            var cover = Handler<Project.UI.AnimationTransition>(Framework.SceneManager.I.Get<Project.Scene.TransitionScene>(), "animationTransition");
            Assert.True(FrameLoop.RunUntil(() =>
                {
                    cover.StopAllCoroutines();
                    return SceneManager.GetActiveScene().name == scene && Framework.SceneManager.I.Get(id) is Framework.BaseScene s && (ready ?? (() => IsSetUp(s)))();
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

        /// <summary>Plays the adventure the flow chose to its End, touching the message screen each frame as a reader does;
        /// the scene's own end marks it read and hands on to the next scene.</summary>
        private static void PlayAdventure(int id, string next)
        {
            WaitFor("Adventure", () =>
            {
                var scene = Framework.SceneManager.I.Get<Project.Scene.AdventureScene>();
                ((UnityEngine.UI.Button)Field(Handler<Project.App.Adventure.AdventureManager>(scene, "advManager").MessageView, "screen")).onClick.Invoke();
                return scene.ScriptManager.IsEnd;
            });

            Assert.Equal(id, DataManager.I.Cache.Local.AdventureID);
            Assert.True(DataManager.I.Cache.System.Extra.IsReadAdv(id));
            WaitFor(next);
        }

        /// <summary>What the scene file holds that the new game's adventures read: the Adventure root's ScriptManager, linked to
        /// its AdventureManager.</summary>
        private static void SceneContent(Scene loaded, LoadSceneMode mode)
        {
            if (loaded.name == "Adventure")
            {
                var scene = Framework.SceneManager.I.Get<Project.Scene.AdventureScene>();
                var script = scene.gameObject.AddComponent<Project.App.Adventure.ScriptManager>();
                Serialize(script, "advManager", Field(scene, "advManager"));
                typeof(Project.Scene.AdventureScene).GetProperty("ScriptManager").SetValue(scene, script);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void NewGameRunsFromTitleThroughItsAdventuresToActionSelectForTheFirstAndLastCharacter(bool last)
        {
            SceneManager.sceneLoaded += SceneContent;
            try
            {
                // The menu is used once the title's transition has faded in (with the Config rows it runs on to the title's start).
                Boot(true);
                // The character select tutorial, which leads to its own character (its arrows and backs are scene content), is done.
                TutorialManager.I.Finish(TutorialManager.TutorialType.CharacterSelect);
                var characters = DataManager.I.MasterCharacter.GetAll();
                int id = (last ? characters.Last() : characters.First()).ID;
                var chapter = DataManager.I.MasterChapterTable.Get(id, 1);

                Choose(Menu.NewGame);
                PlayAdventure(Project.Define.GameConfig.PrologueAdvID, "CharacterSelect");
                // The confirm view's positive button decides the card under the cursor.
                Handler<Action<int>>(Framework.SceneManager.I.Get<Project.Scene.CharacterSelectScene>().Input, "onDecidedCard")(id);
                PlayAdventure(chapter.PrologueAdvID, "ChapterProgress");
                // The chapter's start event needs its world map's countries (scene content), so its end is handed on here.
                GameFlowManager.I.Exec();
                PlayAdventure(chapter.ChapterOpeningAdvID, "ActionSelect");

                Assert.Equal(id, DataManager.I.Cache.Game.CharacterID);
                // Chapter 1 of character 1 is the action select tutorial's, with its own deck.
                Assert.Equal(id == 1 ? new[] { 1, 6 } : new[] { 1, 4 }, Framework.SceneManager.I.Get<Project.Scene.ActionSelectScene>().HandCardList);
                Assert.True(DataManager.I.LoadSaveData());
                Assert.Equal(id, DataManager.I.Cache.Game.CharacterID);
            }
            finally
            {
                SceneManager.sceneLoaded -= SceneContent;
            }
        }

        [Fact]
        public void ContinueResumesTheSavedRunAtItsContinuePoint()
        {
            Boot();

            // Without a save, Continue is ignored and the title stays.
            Choose(Menu.Continue);
            FrameLoop.RunUntil(null, 60);
            Assert.Equal("Title", SceneManager.GetActiveScene().name);

            // A run saved at the start of chapter 1, then left in memory for another character.
            var game = DataManager.I.Cache.Game;
            game.SetupStartData(10);
            game.SetContinuePoint(Project.Data.GameCacheData.ContinuePointType.ChapterStart);
            DataManager.I.SaveAllData();
            game.SetupStartData(1);

            Choose(Menu.Continue);
            WaitFor("Adventure");
            Assert.Equal(10, DataManager.I.Cache.Game.CharacterID);
            Assert.Equal(11, DataManager.I.Cache.Local.AdventureID);
            Assert.Equal(new[] { 1, 4, 6, 5, 2, 3 }, DataManager.I.Cache.Game.StrategyDeck.CardIDList);
            GameFlowManager.I.Exec();
            WaitFor("ActionSelect");
            Assert.Equal(new[] { 1, 4 }, Framework.SceneManager.I.Get<Project.Scene.ActionSelectScene>().HandCardList);
        }

        /// <summary>Action select has dealt the phase's hand. (Past phase 1 its progress event needs the map prefab's phase
        /// positions, scene content, so only the load is waited for.)</summary>
        private static bool Dealt()
        {
            return Framework.SceneManager.I.Get<Project.Scene.ActionSelectScene>().HandCardList.Count > 0;
        }

        /// <summary>A run of character 1 in chapter 1 with its deck (1), at the given phase, in action select.</summary>
        private static void StartActionSelect(int phase)
        {
            Boot();
            DataManager.I.Cache.Game.SetupStartData(1);
            DataManager.I.Cache.Game.SetPhase(phase);
            DataManager.I.Cache.Game.StrategyDeck.SetupDeck(DataManager.I.MasterChapterStrategyCardDeck.Get(1));
            Framework.SceneManager.I.TransitionScene(Framework.BaseScene.SceneID.ActionSelect);
            WaitFor("ActionSelect", Dealt);
        }

        [Fact]
        public void AnEventCardPlaysItsAdventureAndRewardThenTheNextPhase()
        {
            StartActionSelect(2);

            UseCard(0, Project.Data.MasterChapterStrategyCard.CardType.Event);
            WaitFor("Adventure");
            Assert.Equal(1, DataManager.I.Cache.Game.EventCount);
            Assert.Equal(41, DataManager.I.Cache.Local.AdventureID);
            GameFlowManager.I.Exec();
            WaitFor("Reward", () => true);
            GameFlowManager.I.Exec();
            WaitFor("ActionSelect", Dealt);
            Assert.Equal(3, DataManager.I.Cache.Game.Phase);
            Assert.Equal(new[] { 3 }, Framework.SceneManager.I.Get<Project.Scene.ActionSelectScene>().HandCardList);
            Assert.Equal(new[] { 6 }, DataManager.I.Cache.Game.StrategyDeck.UseCardIDList);
            Assert.True(DataManager.I.LoadSaveData());
            Assert.Equal(3, DataManager.I.Cache.Game.Phase);
        }

        [Fact]
        public void AnEliteCardsBattleAndRewardLeadToTheLastPhaseWhichDealsTheBossAlone()
        {
            StartActionSelect(2);
            Assert.Equal(new[] { 6, 5, 2 }, Framework.SceneManager.I.Get<Project.Scene.ActionSelectScene>().HandCardList);

            UseCard(2, Project.Data.MasterChapterStrategyCard.CardType.EliteBattle);
            WaitFor("Battle", () => true);
            Assert.Equal(2, DataManager.I.Cache.Local.BattleID);
            // The battle is won: its finish hides the bases of the stage's field, which its preload would have found.
            var field = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("BattleField")).GetComponent<Project.App.Battle.BattleField>();
            typeof(Project.Scene.BattleScene).GetProperty("BattleField").SetValue(Framework.SceneManager.I.Get<Project.Scene.BattleScene>(), field);
            GameFlowManager.I.Exec();
            WaitFor("Reward", () => true);
            GameFlowManager.I.Exec();
            WaitFor("ActionSelect", Dealt);
            Assert.Equal(3, DataManager.I.Cache.Game.Phase);
            Assert.Equal(1, DataManager.I.Cache.Game.Result.EliteBattleWinCount);
            Assert.Equal(new[] { 3 }, Framework.SceneManager.I.Get<Project.Scene.ActionSelectScene>().HandCardList);
        }

        [Fact]
        public void ABossCardDrawsItsBattleAndAWinIsSavedBeforeThePunishment()
        {
            StartActionSelect(3);

            UseCard(0, Project.Data.MasterChapterStrategyCard.CardType.BossBattle);
            WaitFor("Battle", () => true);
            Assert.Equal(3, DataManager.I.Cache.Local.BattleID);

            // The battle is won: the flow saves the run to resume after the boss, then turns to the chapter's
            // punishment (the stand-in's battle scene cannot be left: its OnFinish needs the battle's managers).
            GameFlowManager.I.Exec();
            Assert.Equal(1, DataManager.I.Cache.Local.PunishmentID);
            Assert.True(DataManager.I.LoadSaveData());
            Assert.Equal(Project.Data.GameCacheData.ContinuePointType.BossBattleAfter, DataManager.I.Cache.Game.ContinuePoint);
            Assert.Equal(1, DataManager.I.Cache.Game.Result.BossBattleWinCount);
        }

        [Fact]
        public void TitleExtraOpensOnlyOnceACharacterIsClearedAndExitQuitsOnConfirm()
        {
            Boot();

            Choose(Menu.Extra);
            FrameLoop.RunUntil(null, 60);
            Assert.Equal("Title", SceneManager.GetActiveScene().name);

            DataManager.I.Cache.System.GetCharacterStatusCacheData(1).SetGameClear(true);
            Choose(Menu.Extra);
            WaitFor("Extra", () => true);

            Framework.SceneManager.I.TransitionScene(Framework.BaseScene.SceneID.Title);
            WaitFor("Title", () => true);
            MakeDialogManager("quitConfirmDialog");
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
            // After chapter 3 comes the epilogue row.
            Boot();
            var system = DataManager.I.Cache.System;
            foreach (var id in Enumerable.Range(2, 9)) system.GetCharacterStatusCacheData(id).SetGameClear(true);
            DataManager.I.Cache.Game.SetupStartData(1);
            DataManager.I.Cache.Game.SetPhase(3);
            foreach (var chapter in Enumerable.Range(1, Project.Define.GameConfig.ChapterMax)) DataManager.I.Cache.Game.AddChapter();

            // What the boss flow's last step does after the chapter ending.
            Framework.SceneManager.I.TransitionScene(Framework.BaseScene.SceneID.ChapterProgress);
            WaitFor("ChapterProgress", () => true);
            GameFlowManager.I.Exec();
            WaitFor("Adventure");
            Assert.Equal(31, DataManager.I.Cache.Local.AdventureID);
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
            Boot();
            DataManager.I.Cache.Game.SetupStartData(1);

            // What chapter progress hands on to when its event ends: a save at the chapter start, then the opening.
            GameFlowManager.I.ChangeFlow(GameFlowManager.FlowType.ChapterProgress);
            GameFlowManager.I.Exec();
            Assert.Equal(new[] { 1, 6, 4, 5, 2, 3 }, DataManager.I.Cache.Game.StrategyDeck.CardIDList);
            Assert.True(DataManager.I.LoadSaveData());
            Assert.Equal(Project.Data.GameCacheData.ContinuePointType.ChapterStart, DataManager.I.Cache.Game.ContinuePoint);

            TutorialManager.I.Finish(TutorialManager.TutorialType.ActionSelect);
            GameFlowManager.I.ChangeFlow(GameFlowManager.FlowType.ChapterProgress);
            GameFlowManager.I.ChangeGameFlowStep(1);
            GameFlowManager.I.Exec();
            Assert.Equal(new[] { 1, 4, 6, 5, 2, 3 }, DataManager.I.Cache.Game.StrategyDeck.CardIDList);
        }
    }
}