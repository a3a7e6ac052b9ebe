using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Project.App.Punishment;
using Project.Common;
using Project.Data;
using Project.Define;
using Project.Scene;
using Project.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The result (score, rank, unlocks, player rank) and punishment jobs, over the shipped tables and ones written here.</summary>
    public class ResultPunishmentTests : StandInFixture
    {
        public ResultPunishmentTests()
        {
            this.UseOwnResources();
        }

        [Fact]
        public void AGameOverIsScoredRankedAndSavedWithItsUnlocksThenTheFlowReturnsToTitle()
        {
            // Character 1: three three-phase chapters. Score bases: 100 base, 500 clear, 10 a phase, 20/40/80 a normal/elite/boss
            // win, 3 per 10000 money, 5 a card, 200 without continue; borders S..C 1000/600/300/100; ranks end at 100, 300, 600, 1000
            // total experience and on, rank 20 last; turns 3, 3, 4, 5 and on by rank; items at ranks 1, 3, 4.
            Boot();

            // A run of character 1 lost in chapter 3 phase 2: two normal wins and a boss win, 25000 money, one card.
            var cache = DataManager.I.Cache;
            cache.Game.SetCharacterID(1);
            cache.Game.SetChapter(3);
            cache.Game.SetPhase(2);
            cache.Game.Result.AddNormalBattleWinCount();
            cache.Game.Result.AddNormalBattleWinCount();
            cache.Game.Result.AddBossBattleWinCount();
            cache.Game.Result.AddTotalObtainMoney(25000);
            cache.Game.Result.AddCardObtainChanceCount();
            cache.System.SetPlayerRank(1);
            cache.System.SetTotalExp(50);
            TutorialManager.I.Finish(TutorialManager.TutorialType.Result);

            // The battle-lose flow: game over, then the result.
            var scene = EnterResult(GameFlowManager.FlowType.BattleLose_Finish, 0);
            var unlocks = (List<UnlockContentData>)Field(scene, "unlockContentList");
            var input = (Project.App.Result.ResultInputController)Field(scene, "input");
            Assert.True(FrameLoop.RunUntil(() => (int)Field(input, "state") == (int)Project.App.Result.ResultInputController.State.UnlockContent, 900), Errors);

            // Phases 3 + 3 + 2 reached less the lost one: 7 x 10; wins 2 x 20 + 80; money 7; card 5; 100 base = 302, rank B.
            // Rank 1 with 50 experience + 302 is rank 3: the rank, the turn (3 to 4) and the rank-3 item unlock.
            Assert.Equal(new[] { "unlock_rank", "unlock_turn", "unlock_item" }, unlocks.Select(u => u.RID).ToArray());
            Assert.Equal(new[] { "Rank 3 reached", "Turns are now 4", "Hand can now be used" }, unlocks.Select(u => u.Message).ToArray());

            Input.PressOnFrame(KeyCode.Return, Time.frameCount + 1);
            Assert.True(FrameLoop.RunUntil(() => SceneManager.GetSceneByName("Title").isLoaded && !SceneManager.GetSceneByName("Result").isLoaded, 900), Errors);

            Assert.Equal(3, cache.System.PlayerRank);
            Assert.Equal(352, cache.System.TotalExp);
            Assert.Equal(GameConfig.ClearRank.B, cache.System.GetCharacterStatusCacheData(1).ClearRank);
            Assert.False(cache.System.GetCharacterStatusCacheData(1).IsGameClear);
            Assert.Equal(0, cache.Game.Result.NormalBattleWinCount);
            // The Title's Config scene and the Dialog scene's missing manager throw as the README says; nothing on the result's side.
            Assert.DoesNotContain(FrameLoop.Exceptions, e => e.ToString().Contains("Result"));
        }

        /// <summary>
        /// Runs the flow from its step to the Result scene, whose file holds the eight score rows of the main view. The score roll
        /// waits for an Animator state tagged Idle, which the stand-in has not: the player's OK on the main view moves on to the
        /// player-rank gauge.
        /// </summary>
        private static ResultScene EnterResult(GameFlowManager.FlowType flow, int step)
        {
            ResultScene scene = null;
            Action<Scene, LoadSceneMode> onLoaded = (s, mode) =>
            {
                if (s.name != "Result") return;
                scene = Framework.SceneManager.I.Get<ResultScene>();
                var rows = Enumerable.Range(0, 8).Select(i =>
                {
                    var row = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ResultScoreView"), scene.MainView.transform);
                    return row.GetComponent<ResultScoreView>();
                }).ToArray();
                Serialize(scene.MainView, "scoreViewList", rows);
            };
            SceneManager.sceneLoaded += onLoaded;
            try
            {
                GameFlowManager.I.ChangeFlow(flow);
                GameFlowManager.I.ChangeGameFlowStep(step);
                GameFlowManager.I.Exec();
                Assert.True(FrameLoop.RunUntil(() => scene != null && !SceneManager.GetSceneByName("Title").isLoaded
                    && TransitionEnded, 900), Errors);
            }
            finally
            {
                SceneManager.sceneLoaded -= onLoaded;
            }
            FrameLoop.RunUntil(null, 10);
            ((UnityEngine.UI.Button)Field(scene.MainView, "okButton")).onClick.Invoke();
            return scene;
        }

        [Fact]
        public void AClearsGaugeEndsByItselfAndTheResultSavesItsExperienceAndHandsOnToTheTitle()
        {
            Boot();

            // Character 1, cleared before (nothing to unlock), clears again at rank 10 with 4500 experience: 100 base, 500 clear,
            // 9 phases x 10 and 200 without continue = 890, within rank 10 (4500 to 5500).
            var cache = DataManager.I.Cache;
            cache.System.GetCharacterStatusCacheData(1).SetGameClear(true);
            cache.Game.SetupStartData(1);
            foreach (var chapter in Enumerable.Range(1, GameConfig.ChapterMax)) cache.Game.AddChapter();
            cache.System.SetPlayerRank(10);
            cache.System.SetTotalExp(4500);
            TutorialManager.I.Finish(TutorialManager.TutorialType.Result);

            // The epilogue flow's result step; no key is pressed from here on.
            EnterResult(GameFlowManager.FlowType.ChapterEpilogue, 2);
            Assert.True(FrameLoop.RunUntil(() => SceneManager.GetSceneByName("Title").isLoaded && !SceneManager.GetSceneByName("Result").isLoaded, 900), Errors);

            Assert.Equal((10, 5390), (cache.System.PlayerRank, cache.System.TotalExp));
            Assert.True(DataManager.I.LoadSaveData());
            Assert.Equal((10, 5390), (cache.System.PlayerRank, cache.System.TotalExp));
        }

        /// <summary>What the Punishment scene file holds on its root: the state, event and effect managers (here on a child, added inactive so that
        /// their Awake finds their contents, filled as the stand-in fills a scene's).</summary>
        private static void SceneManagers(Scene s, LoadSceneMode mode)
        {
            if (s.name != "Punishment") return;
            var scene = Framework.SceneManager.I.Get<PunishmentScene>();
            var fill = typeof(GameObject).Assembly.GetType("UnityEngine.ContentFiller").GetMethod("Fill", BindingFlags.Static | BindingFlags.NonPublic);
            var holder = new GameObject("Managers");
            holder.SetActive(false);
            holder.transform.SetParent(scene.transform);
            foreach (var type in new[] { typeof(StateManager), typeof(Project.App.Punishment.EventManager), typeof(EffectManager) })
            {
                var manager = holder.AddComponent(type);
                fill.Invoke(null, new object[] { manager, 0 });
                typeof(PunishmentScene).GetProperty(type.Name).SetValue(scene, manager);
            }
            holder.SetActive(true);
        }

        [Fact]
        public void AnItemUsedOnTheBodyPartTheRayHitsMovesTheGaugePhaseAndScoreAndATapBesideTheBodyDoesNothing()
        {
            Boot();
            // Punishment 1 replayed from the extra album (its story is the adventure tables' part); rank 1: three turns, item 1 (feather, 200).
            DataManager.I.Cache.Local.SetExtraPunishment(LocalCacheData.ExtraPlayMode.ExtraAlbum, 0, 1, 2, false, false);
            TutorialManager.I.Finish(TutorialManager.TutorialType.Punishment);
            SceneManager.sceneLoaded += SceneManagers;
            PunishmentScene scene;
            try
            {
                scene = Enter<PunishmentScene>(Framework.BaseScene.SceneID.Punishment);
            }
            finally
            {
                SceneManager.sceneLoaded -= SceneManagers;
            }

            // The still's prefab holds a head collider 3 units up, 2 wide, in front of the body's (8 high, 4 wide).
            var still = scene.PunishmentStill;
            foreach (var (part, position, size) in new[] { (PunishmentReactionScriptData.Parts.Head, new Vector3(0f, 3f, 0f), new Vector3(2f, 2f, 1f)), (PunishmentReactionScriptData.Parts.Body, new Vector3(0f, 0f, 1f), new Vector3(4f, 8f, 1f)) })
            {
                var collider = new GameObject(part.ToString());
                collider.transform.SetParent(still.transform, false);
                collider.transform.localPosition = position;
                Serialize(collider.AddComponent<PunishmentCollision>(), "parts", part);
                Serialize(collider.AddComponent<Collider>(), "m_Size", size);
            }

            // The status view's gauge holds a sprite per phase and one for full.
            var gauge = Field(scene.StatusView, "gauge");
            var sprites = Enumerable.Range(0, 4).Select(_ => new Sprite()).ToArray();
            Serialize(gauge, "gaugeSpriteList", sprites);
            var fill = Field(gauge, "gaugeImage");
            var preview = Field(gauge, "addGaugeImage");

            // The transition stops at the Config scene's OnApply; the punishment's own apply follows. Its start event waits
            // for an Animator state tagged Finish, which the stand-in has not, so the hand opens as that event's end opens it.
            scene.OnApply();
            scene.StateManager.ChangeState(StateManager.State.PunishmentCardSelect);
            Assert.True(FrameLoop.RunUntil(() => scene.Input.InputState == PunishmentInputController.State.CardSelect, 300), Errors);
            Input.PressOnFrame(KeyCode.Return, Time.frameCount + 1);
            Assert.True(FrameLoop.RunUntil(() => scene.Input.InputState == PunishmentInputController.State.CardUse, 300), Errors);
            var data = (PunishmentData)Field(scene, "punishmentData");

            // Aimed beside the body (screen 500, 0: 5 units right) the preview adds nothing, and a tap there is dropped: no turn, no score, still aiming.
            scene.CardUseView.SetCursorWorldPos(new Vector3(500f, 0f, 0f));
            Assert.Equal(0f, Field(preview, "m_FillAmount"));
            Input.PressOnFrame(KeyCode.Return, Time.frameCount + 1);
            FrameLoop.RunUntil(null, 10);
            Assert.Equal((3, 0, 1), (data.RemainTurn, data.Score, data.GamePhase));
            Assert.Equal(StateManager.State.PunishmentUseItem, scene.StateManager.CurrentState);

            // On the head (the nearer of the two the ray passes) the feather (200) is very liked in phase 1, x1.5: the preview shows the first phase (to 200) full,
            // and the use takes a turn and scores 300, in phase 2 (200 to 600) a quarter up.
            scene.CardUseView.SetCursorWorldPos(new Vector3(0f, 300f, 0f));
            Assert.Equal(1f, Field(preview, "m_FillAmount"));
            Input.PressOnFrame(KeyCode.Return, Time.frameCount + 1);
            Assert.True(FrameLoop.RunUntil(() => scene.StateManager.CurrentState == StateManager.State.PunishmentEvent, 300), Errors);
            FrameLoop.RunUntil(null, 60);
            Assert.Equal((2, 300, 2), (data.RemainTurn, data.Score, data.GamePhase));
            Assert.Equal((0.25f, sprites[1]), (Field(fill, "m_FillAmount"), ((UnityEngine.UI.Image)fill).sprite));
            // The feather's event then waits for an Animator state tagged Finish, so the turn's end (the still's phase, the hand again) is not reached.
        }

        [Fact]
        public void PunishmentOnesScriptRatesItemsByPartAndPhaseAndTheGaugeStopsAtItsMax()
        {
            new GameObject().AddComponent<DataManager>();
            DataManager.I.MasterPunishmentItem.Load();
            DataManager.I.MasterPunishmentTable.Load();
            var table = DataManager.I.MasterPunishmentTable.Get(1);
            var script = new PunishmentReactionScriptData();
            script.Load(table.ScriptRID);
            var data = new PunishmentData(3, table.GaugeMax, table.Gauge2ndBorder, table.Gauge3rdBorder, new List<PunishmentItemData> { new PunishmentItemData(1) });
            Func<PunishmentReactionScriptData.Parts, (int, PunishmentReactionScriptData.ReactionType)> use = part =>
            {
                var hit = DamageCalculator.CalcDamage(script, data.GamePhase, 1, part);
                data.AddScore(hit.damage);
                return (hit.damage, hit.reactionType);
            };

            // Item 1 (200) on the head: x1.5 very liked in phase 1, x1 liked in phase 2, x0.5 disliked in phase 3; the body is x1.5 in phase 2.
            Assert.Equal((300, PunishmentReactionScriptData.ReactionType.VeryLike), use(PunishmentReactionScriptData.Parts.Head));
            Assert.Equal((200, PunishmentReactionScriptData.ReactionType.Like), use(PunishmentReactionScriptData.Parts.Head));
            Assert.Equal((500, 2), (data.Score, data.GamePhase));
            Assert.Equal((300, PunishmentReactionScriptData.ReactionType.VeryLike), use(PunishmentReactionScriptData.Parts.Body));
            Assert.Equal((800, 3), (data.Score, data.GamePhase));
            Assert.Equal((100, PunishmentReactionScriptData.ReactionType.Dislike), use(PunishmentReactionScriptData.Parts.Head));

            // The leg's x1.5 in phase 3 would pass 1000: the gauge stops there. A part without a row, or none, scores nothing.
            use(PunishmentReactionScriptData.Parts.Leg);
            Assert.Equal(1000, data.Score);
            Assert.Equal(0, DamageCalculator.CalcDamage(script, 3, 1, PunishmentReactionScriptData.Parts.Arm).damage);
            Assert.Equal(0, DamageCalculator.CalcDamage(script, 3, 1, PunishmentReactionScriptData.Parts.None).damage);
        }
    }
}
