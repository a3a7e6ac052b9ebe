using System;
using System.Collections.Generic;
using System.Linq;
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
    /// <summary>The result (score, rank, unlocks, player rank), punishment and tutorial jobs, over the shipped tables and ones written here.</summary>
    public class ResultPunishmentTests : StandInFixture
    {
        public ResultPunishmentTests()
        {
            this.UseOwnResources();
        }

        private static object[] R(params object[] cells) { return cells; }

        [Fact]
        public void AGameOverIsScoredRankedAndSavedWithItsUnlocksThenTheFlowReturnsToTitle()
        {
            // Character 1: two five-phase chapters. Score bases: 100 base, 500 clear, 10 a phase, 20/40/80 a
            // normal/elite/boss win, 3 per 10000 money, 5 a card, 200 without continue. Borders S..C 1000/600/300/100.
            this.WriteTable("db_mst_chapter_table", R(1, 1, 1, 5, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0), R(2, 1, 2, 5, 3, 0, 0, 0, 0, 0, 0, 0, 0, 0));
            this.WriteTable("db_mst_result_score", R(1, 100, 500, 10, 20, 40, 80, 3, 5, 200));
            this.WriteTable("db_mst_result_rank_border", R(1, 1000, 600, 300, 100));
            // Ranks end at 100, 300, 600 total experience; rank 4 is the last. Turns 3, 3, 4, 5 by rank.
            this.WriteTable("db_mst_player_rank_exp_table", R(1, 100), R(2, 300), R(3, 600), R(4, 1000));
            this.WriteTable("db_mst_punishment_turn", R(1, 3), R(2, 3), R(3, 4), R(4, 5));
            this.WriteTable("db_mst_punishment_item", R(1, 0, 0, 1, 10, 1, "", ""), R(2, 0, 0, 3, 10, 1, "", ""), R(3, 0, 0, 4, 10, 1, "", ""));
            this.WriteTable("db_mst_result_unlock_content", R(0, "rank"), R(0, "turn"), R(0, "item"), R(0, "extra"));
            this.WriteTable("db_mst_result_text", Enumerable.Range(0, 11).Select(_ => R(0)).ToArray());
            // The shipped system voices, with each character's quit voice as its game-over voice; character 1's win voice 12, which the result preloads.
            this.WriteTable("db_mst_system_voice", Enumerable.Range(1, 10).Select(c => R(c, c * 10 + 1, c * 10 + 2, 0, 0, 0, 0, 0, 0, c * 10 + 3, 0, 0, 0, 0, 0, 0, 0, c * 10 + 3, 0)).ToArray());
            this.WriteTable("db_mst_battle_voice", R(1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 12, 0));
            Boot();

            // A run of character 1 lost in chapter 2 phase 3: two normal wins and a boss win, 25000 money, one card.
            var cache = DataManager.I.Cache;
            cache.Game.SetCharacterID(1);
            cache.Game.SetChapter(2);
            cache.Game.SetPhase(3);
            cache.Game.Result.AddNormalBattleWinCount();
            cache.Game.Result.AddNormalBattleWinCount();
            cache.Game.Result.AddBossBattleWinCount();
            cache.Game.Result.AddTotalObtainMoney(25000);
            cache.Game.Result.AddCardObtainChanceCount();
            cache.System.SetPlayerRank(1);
            cache.System.SetTotalExp(50);
            TutorialManager.I.Finish(TutorialManager.TutorialType.Result);

            // The result scene file holds the eight score rows of the main view.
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
                // The battle-lose flow: game over, then the result.
                GameFlowManager.I.ChangeFlow(GameFlowManager.FlowType.BattleLose_Finish);
                GameFlowManager.I.Exec();
                Assert.True(FrameLoop.RunUntil(() => scene != null && !SceneManager.GetSceneByName("Title").isLoaded
                    && !Framework.SceneManager.I.Get<TransitionScene>().SingleColorTransition.IsActive, 900), Errors);
            }
            finally
            {
                SceneManager.sceneLoaded -= onLoaded;
            }
            FrameLoop.RunUntil(null, 10);
            var unlocks = (List<UnlockContentData>)Field(scene, "unlockContentList");

            // The score roll waits for an Animator state tagged Idle, which the stand-in has not; the
            // player's OK on the main view moves on to the player-rank gauge.
            ((UnityEngine.UI.Button)Field(scene.MainView, "okButton")).onClick.Invoke();
            var input = (Project.App.Result.ResultInputController)Field(scene, "input");
            Assert.True(FrameLoop.RunUntil(() => (int)Field(input, "state") == (int)Project.App.Result.ResultInputController.State.UnlockContent, 900), Errors);

            // Phases 5 + 3 reached less the lost one: 7 x 10; wins 2 x 20 + 80; money 7; card 5; 100 base = 302, rank B.
            // Rank 1 with 50 experience + 302 is rank 3: the rank, the turn (3 to 4) and the rank-3 item unlock.
            Assert.Equal(new[] { "rank", "turn", "item" }, unlocks.Select(u => u.RID).ToArray());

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

        [Fact]
        public void PunishmentItemsScoreByPartAndPhaseAndTheGaugeMovesThePhaseUpToItsMax()
        {
            // Item 1 (base 100) on the head: x1.5 very-liked in phase 1, x0.5 disliked in phase 2, x2 liked in phase 3.
            this.WriteTable("db_mst_punishment_item", R(1, 0, 0, 1, 100, 1, "", ""));
            this.WriteTable("punishment_script_test", R(1, (int)PunishmentReactionScriptData.Parts.Head, 1500, 1, 500, 3, 2000, 2));
            new GameObject().AddComponent<DataManager>();
            DataManager.I.MasterPunishmentItem.Load();
            var script = new PunishmentReactionScriptData();
            script.Load("punishment_script_test");
            // A gauge of 400 with its second and third phases from 100 and 300, as PunishmentScene makes it.
            var data = new PunishmentData(3, 400, 100, 300, new List<PunishmentItemData> { new PunishmentItemData(1) });

            var hit = DamageCalculator.CalcDamage(script, data.GamePhase, 1, PunishmentReactionScriptData.Parts.Head);
            Assert.Equal((150, PunishmentReactionScriptData.ReactionType.VeryLike), (hit.damage, hit.reactionType));
            data.AddScore(hit.damage);
            Assert.Equal(2, data.GamePhase);

            hit = DamageCalculator.CalcDamage(script, data.GamePhase, 1, PunishmentReactionScriptData.Parts.Head);
            Assert.Equal((50, PunishmentReactionScriptData.ReactionType.Dislike), (hit.damage, hit.reactionType));
            data.AddScore(hit.damage);
            data.AddScore(hit.damage);
            Assert.Equal((250, 2), (data.Score, data.GamePhase));
            data.AddScore(hit.damage);
            Assert.Equal(3, data.GamePhase);

            // Phase 3 doubles, and the gauge stops at its max.
            data.AddScore(DamageCalculator.CalcDamage(script, data.GamePhase, 1, PunishmentReactionScriptData.Parts.Head).damage);
            Assert.Equal(400, data.Score);

            // A part the script has no row for, or no part hit, scores nothing.
            Assert.Equal(0, DamageCalculator.CalcDamage(script, 3, 1, PunishmentReactionScriptData.Parts.Leg).damage);
            Assert.Equal(0, DamageCalculator.CalcDamage(script, 3, 1, PunishmentReactionScriptData.Parts.None).damage);
        }

        [Fact]
        public void TutorialFlagsAreKeptPerTypeAndTheAdventureStartTutorialNeedsItsCharacterAndChapter()
        {
            // The managers as EntryPointScene makes them; the shipped tutorial row names character 1, chapter 11.
            new GameObject().AddComponent<DataManager>();
            DataManager.I.MasterTutorial.Load();
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("System/TutorialManager"));
            var tutorial = TutorialManager.I;

            tutorial.AllFinish();
            Assert.True(tutorial.IsAllFinished());
            Assert.False(tutorial.CheckActivateActionSelectTutorial(1, 11));

            tutorial.Initialize(TutorialManager.TutorialType.ActionSelect);
            Assert.False(tutorial.IsAllFinished());
            Assert.True(tutorial.IsFinished(TutorialManager.TutorialType.Result));
            Assert.True(tutorial.CheckActivateActionSelectTutorial(1, 11));
            Assert.False(tutorial.CheckActivateActionSelectTutorial(2, 11));
            Assert.False(tutorial.CheckActivateActionSelectTutorial(1, 12));

            tutorial.AllInitialize();
            Assert.False(tutorial.IsFinished(TutorialManager.TutorialType.CharacterSelect));
            Assert.False(tutorial.IsFinished(TutorialManager.TutorialType.Punishment));
        }
    }
}
