using System;
using System.Collections.Generic;
using System.Linq;
using Project.App.Battle;
using Project.Common;
using Project.Scene;
using Project.UI;
using Spine.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The battle on a scene put together here as the battle scene and the unit prefab hold it,
    /// over the shipped master tables: unit 7 carries TrashCard, DamageCut, CoolTime, Shield,
    /// AttackSpeedUp and HandCardAddPower (Near, critical rate 100%), unit 8 SelfDestruct (Middle),
    /// units 1 and 2 none (2 is Far).
    /// </summary>
    public class BattleTests : StandInFixture
    {
        private const int EffectRid = 20004, HealSeRid = 20024, RegenerationSkill = 4;
        private const int NearUnit = 7, FarUnit = 2, SelfDestructUnit = 8, AllyUnit = 1, SpeedDownUnit = 10;

        private readonly BattleScene scene;
        private readonly GameObject unitPrefab;
        private int uniqueId;

        public BattleTests()
        {
            this.UseOwnResources();

            new GameObject("SceneManager").AddComponent<Framework.SceneManager>();
            new GameObject().AddComponent<DataManager>();
            new GameObject().AddComponent<AssetLoader>();
            var soundPrefab = Resources.Load<GameObject>("System/SoundManager");
            Serialize(Field(soundPrefab.GetComponent<SoundManager>(), "seMixer"), "channelNum", 4);
            UnityEngine.Object.Instantiate(soundPrefab);

            var data = DataManager.I;
            foreach (var table in new object[]
            {
                data.MasterResourceCatalog, data.MasterResourceLocalAsset, data.MasterBattleConfig, data.MasterSoundSe, data.MasterSoundUnitSe,
                data.MasterUnit, data.MasterUnitAbility, data.MasterUnitType, data.MasterUnitResource, data.MasterUnitLife, data.MasterUnitPower,
                data.MasterSummonAbility, data.MasterSummonAbilityParam, data.MasterMoveAbility, data.MasterMoveAbilityParam,
                data.MasterAttackAbility, data.MasterAttackAbilityParam, data.MasterDefenseAbility, data.MasterDefenseAbilityParam,
                data.MasterDisappearAbility, data.MasterDisappearAbilityParam, data.MasterOtherAbility, data.MasterOtherAbilityParam, data.MasterSkill, data.MasterSkillParam,
            })
            {
                table.GetType().GetMethod("Load").Invoke(table, null);
            }
            foreach (var rid in new[] { 20001, 20002, 20003, EffectRid, HealSeRid }) AssetLoader.I.LoadAsset(rid);

            // The battle scene's root carries the managers; its own Awake fetches them and then
            // stops at the views, which this scene leaves out.
            var root = new GameObject("Battle");
            root.SetActive(false);
            var cardView = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("BattlePlayerCardView"));
            cardView.SetActive(false);
            Serialize(root.AddComponent<CardManager>(), "playerCardView", cardView.GetComponent<BattlePlayerCardView>());
            var unitManager = root.AddComponent<UnitManager>();
            Serialize(unitManager, "playerBattleUnitList", new List<BattleUnit>());
            Serialize(unitManager, "enemyBattleUnitList", new List<BattleUnit>());
            root.AddComponent<ManaManager>();
            root.AddComponent<Project.App.Battle.EffectManager>();
            this.scene = root.AddComponent<BattleScene>();
            root.SetActive(true);
            Assert.NotNull(this.scene.CardManager);

            this.unitPrefab = HoldUnitPrefab("BattleUnit");
            FrameLoop.Exceptions.Clear();
        }

        [Fact]
        public void DamageBetweenUnitsFollowsRangeAffinityAndCriticalRate()
        {
            var near = Unit(NearUnit, TeamType.Player, 0f);
            var far = Unit(FarUnit, TeamType.Enemy, 3f);

            // Near beats Far (x1.5) and its critical rate of 100% doubles the hit.
            var hit = DamageCalculator.CalcDamage(near, far);
            Assert.Equal(300, hit.DamageVal);
            Assert.True(hit.IsCritical);

            // Far against Near is the bad matchup (x0.5), and a 0% critical rate never doubles.
            var back = DamageCalculator.CalcDamage(far, near);
            Assert.Equal(20, back.DamageVal);
            Assert.False(back.IsCritical);
        }

        [Fact]
        public void SummonAbilityTrashCardDiscardsFromTheHand()
        {
            var unit = Unit(NearUnit, TeamType.Player, 0f);
            var cards = this.scene.CardManager;
            cards.HandUnitList.Add(new BattleUnitData(FarUnit, 90, 1, false));
            cards.HandUnitList.Add(new BattleUnitData(FarUnit, 91, 1, false));

            Assert.IsType<TrashCardAbility>(unit.SummonAbility);
            unit.SummonAbility.Activate(this.scene, unit);

            Assert.Single(cards.HandUnitList);
            Assert.Single(cards.DiscardUnitList);
            Assert.Equal(FarUnit, cards.DiscardUnitList[0].ID);
        }

        [Fact]
        public void MoveAbilityDamageCutHoldsItsRateOnlyWhileMoving()
        {
            var unit = Unit(NearUnit, TeamType.Player, 0f);

            Assert.IsType<DamageCutAbility>(unit.MoveAbility);
            unit.MoveAbility.Activate(unit);
            Assert.Equal(0.3f, unit.MoveAbility.DamageCutRate, 3);

            unit.MoveAbility.DeactivateByEndMoveState();
            Assert.Equal(0f, unit.MoveAbility.DamageCutRate);
            Assert.Empty(FrameLoop.Exceptions);
        }

        [Fact]
        public void AttackAbilitySelfDestructHitsDirectlyAtItsRateAndNeverCritically()
        {
            var bomber = Unit(SelfDestructUnit, TeamType.Player, 0f);
            var far = Unit(FarUnit, TeamType.Enemy, 3f);

            Assert.IsType<SelfDestructAbility>(bomber.AttackAbility);
            var hit = DamageCalculator.CalcDamage(bomber, far);

            // 200 power x 25%; its Middle-against-Far matchup and 100% critical rate do not count.
            Assert.Equal(50, hit.DamageVal);
            Assert.False(hit.IsCritical);
        }

        [Fact]
        public void DefenseAbilityShieldTakesHitsUntilItBreaks()
        {
            var unit = Unit(NearUnit, TeamType.Player, 0f);
            Assert.IsType<ShieldAbility>(unit.DefenseAbility);
            Assert.Equal(500, unit.DefenseAbility.Life);

            Assert.Equal(0, unit.ApplyDamage(300));
            Assert.Equal(200, unit.DefenseAbility.Life);
            // The breaking hit is absorbed whole; only the next one reaches the unit.
            Assert.Equal(0, unit.ApplyDamage(300));
            Assert.Equal(1000, unit.Life);
            Assert.Equal(300, unit.ApplyDamage(300));
            Assert.Equal(700, unit.Life);
            Assert.Empty(FrameLoop.Exceptions);
        }

        [Fact]
        public void DisappearAbilityAttackSpeedUpBoostsAlliesInRange()
        {
            var unit = Unit(NearUnit, TeamType.Player, 0f);
            var near = Unit(AllyUnit, TeamType.Player, 4f);
            var away = Unit(AllyUnit, TeamType.Player, 8f);
            var list = (List<BattleUnit>)Field(this.scene.UnitManager, "playerBattleUnitList");
            list.AddRange(new[] { unit, near, away });

            Assert.IsType<AttackMoveSpeedUpAbility>(unit.DisappearAbility);
            unit.DisappearAbility.Activate(this.scene, unit);

            Assert.True(near.ExistsStatusEffect(BaseStatusEffect.ActivationTag.DisappearAbilityAttackSpeedUP));
            Assert.True(near.ExistsStatusEffect(BaseStatusEffect.ActivationTag.DisappearAbilityMoveSpeedUP));
            Assert.False(away.ExistsStatusEffect(BaseStatusEffect.ActivationTag.DisappearAbilityAttackSpeedUP));
            Assert.False(unit.ExistsStatusEffect(BaseStatusEffect.ActivationTag.DisappearAbilityAttackSpeedUP));
        }

        [Fact]
        public void OtherAbilityHandCardAddPowerWorksWhileSuchACardIsInHand()
        {
            var unit = Unit(NearUnit, TeamType.Player, 0f);
            var card = new BattleUnitData(NearUnit, 90, 1, false);
            this.scene.CardManager.HandUnitList.Add(card);

            Assert.IsType<HandCardAddPowerAbility>(unit.OtherAbility);
            unit.OtherAbility.ActivateByUpdateStatusEffect(this.scene, unit);
            Assert.Equal(1.5f, unit.OtherAbility.PowerUpRate, 3);
            Assert.True(unit.ExistsStatusEffect(BaseStatusEffect.ActivationTag.HandCardAddPowerAbility));

            this.scene.CardManager.HandUnitList.Remove(card);
            unit.OtherAbility.ActivateByUpdateStatusEffect(this.scene, unit);
            Assert.Equal(0f, unit.OtherAbility.PowerUpRate);
            Assert.False(unit.ExistsStatusEffect(BaseStatusEffect.ActivationTag.HandCardAddPowerAbility));
        }

        [Fact]
        public void ManaIsWhatTheChargeHoldsAfterUseAndTime()
        {
            var mana = this.scene.ManaManager;
            mana.Setup(1f, 3);
            Assert.Equal(3, mana.Mana);

            mana.Consume(2);
            Assert.Equal(1, mana.Mana);
            for (int i = 0; i < 61; i++) mana.UpdateMana();
            Assert.Equal(2, mana.Mana);
            mana.Recovery(20);
            Assert.Equal(ManaManager.ManaMax, mana.Mana);
        }

        [Fact]
        public void RegenerationSkillHealsWithItsOwnSound()
        {
            Assert.True(FrameLoop.RunUntil(() => !AssetLoader.I.IsLoading, 10));
            var unit = Unit(AllyUnit, TeamType.Player, 0f);
            ((List<BattleUnit>)Field(this.scene.UnitManager, "playerBattleUnitList")).Add(unit);

            unit.ApplyDamage(100);

            var skill = SkillFactory.CreateSkill(RegenerationSkill, 1);
            Assert.IsType<OwnUnitRegenerationSkill>(skill);
            skill.Activate(TeamType.Player, this.scene);
            unit.UpdateUnit();

            // 3% of unit 1's 300 life a second, the first at once.
            Assert.Equal(209, unit.Life);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), source => source.clip != null && source.clip.name == "se_unit_ability");
        }

        [Fact]
        public void CoolTimeOverheatRunsOutAfterItsTime()
        {
            var unit = Unit(NearUnit, TeamType.Player, 0f);
            Assert.IsType<CoolTimeAbility>(unit.AttackAbility);

            // Two attacks (the ability's count) overheat the unit for 0.5 s.
            for (int i = 0; i < 2; i++)
            {
                unit.AttackAbility.ActivateBeforeAttack(this.scene, unit);
                unit.AttackAbility.ActivateAfterAttack(this.scene, unit, new List<IDefender>());
            }
            Assert.True(unit.IsCoolTime);
            var effect = unit.transform.Cast<Transform>().Last().gameObject;

            int frames = 0;
            while (unit.IsCoolTime && frames < 60)
            {
                unit.UpdateUnit();
                FrameLoop.Step();
                frames++;
            }

            Assert.InRange(frames, 30, 31);
            Assert.Equal(BattleUnit.State.Move, unit.CurrentState);
            Assert.True(effect == null);
            Assert.Empty(FrameLoop.Exceptions);
        }

        [Fact]
        public void AttackAbilitySpeedDownSlowsTheTargetByItsRateForItsTime()
        {
            // Unit 10 hits with SpeedDown: rate 50 (x0.5) for 300 (3 s); unit 1 walks 1.0 a second.
            var unit = Unit(SpeedDownUnit, TeamType.Player, 0f);
            var target = Unit(AllyUnit, TeamType.Enemy, 5f);
            var line = new GameObject().AddComponent<BattleLine>();
            Serialize(line, "playerLineObjectList", new List<GameObject> { new GameObject() });
            Serialize(line, "enemyLineObjectList", new List<GameObject> { new GameObject() });
            line.GetPlayerUnitSpawnTransform(0).position = new Vector3(-10f, 0f, 0f);
            line.GetEnemyUnitSpawnTransform(0).position = new Vector3(10f, 0f, 0f);
            target.Mover.Init(true, line);
            Assert.IsType<SpeedDownAbility>(unit.AttackAbility);
            unit.AttackAbility.ActivateAfterAttack(this.scene, unit, new List<IDefender> { target });

            var steps = new List<float>();
            for (int frame = 0; frame < 200; frame++)
            {
                var x = target.transform.position.x;
                target.UpdateUnit();
                steps.Add((x - target.transform.position.x) * 60f);
                FrameLoop.Step();
            }

            // It walks at half speed from the end of its summon until 3 s after the hit, then at full speed.
            Assert.Equal(0.5f, steps[100], 3);
            Assert.Equal(0.5f, steps[178], 3);
            Assert.Equal(1f, steps[181], 3);
            Assert.Empty(FrameLoop.Exceptions);
        }

        /// <summary>
        /// What the unit prefab holds: the unit, its mover and its skeleton with the animations the
        /// unit data names, and its status view's effect icons.
        /// </summary>
        internal static GameObject HoldUnitPrefab(string path)
        {
            var prefab = Resources.Load<GameObject>(path);
            prefab.AddComponent<UnitMover>();
            var skeletonController = prefab.AddComponent<UnitSkeletonController>();
            var skeleton = new GameObject("Skeleton").AddComponent<SkeletonAnimation>();
            skeleton.transform.SetParent(prefab.transform);
            foreach (var anime in new[] { "wait", "move", "attack", "damage", "death", "overheat" })
            {
                skeleton.skeletonDataAsset.GetSkeletonData(true).Animations.Add(new Spine.Animation(anime, 1f));
            }
            Serialize(skeletonController, "skeleton", skeleton);
            Serialize(skeletonController, "skeletonRenderer", skeleton);
            Serialize(skeletonController, "center", skeleton.transform);
            var statusView = Resources.Load<GameObject>("BattleUnitStatusView").GetComponent<BattleUnitStatusView>();
            Serialize(Field(statusView, "statusEffectIconPrefab"), "iconSpriteList", Enumerable.Range(0, 9).Select(_ => new Sprite()).ToArray());
            return prefab;
        }

        private BattleUnit Unit(int id, TeamType team, float x)
        {
            var unit = UnityEngine.Object.Instantiate(this.unitPrefab).GetComponent<BattleUnit>();
            unit.transform.position = new Vector3(x, 0f, 0f);
            var statusView = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("BattleUnitStatusView")).GetComponent<BattleUnitStatusView>();
            unit.Init(team, this.scene, null, 0, new BattleUnitData(id, ++this.uniqueId, 1, false), this.scene.UnitManager, statusView);
            return unit;
        }
    }
}

namespace Game.Tests
{
    /// <summary>
    /// A battle played on the shipped tables: the battle scene's root with its managers, the stage scene's
    /// field, then the battle state, as the battle scene file and the game's flow would hold them.
    /// </summary>
    public class BattleJobTests : StandInFixture
    {
        private readonly HashSet<Spine.TrackEntry> keyed = new HashSet<Spine.TrackEntry>();
        private readonly Spine.Event attackEvent = new Spine.Event();

        public BattleJobTests()
        {
            this.UseOwnResources();
            var data = new Spine.EventData();
            Serialize(data, "<Name>k__BackingField", "attack");
            Serialize(this.attackEvent, "<Data>k__BackingField", data);
        }

        [Fact]
        public void ANormalBattleIsWonWithTheDeckAndHandsOnToTheReward()
        {
            var scene = this.StartBattle(1, GameFlowManager.FlowType.ActionSelect_NormalBattle);
            var cards = scene.CardManager;
            var units = (List<BattleUnit>)Field(scene.UnitManager, "playerBattleUnitList");
            Assert.True(FrameLoop.RunUntil(() => cards.HandUnitList.Count >= 2, 120), Errors);
            UseCard(scene, cards.HandUnitList[0]);
            int summoned = units.Count;
            Assert.InRange(summoned, 1, 2);
            // Mana 3 less the first card's cost is below every other card's: the card stays in the hand.
            var refused = cards.HandUnitList[0];
            var mana = scene.ManaManager.Mana;
            UseCard(scene, refused);
            Assert.Contains(refused, cards.HandUnitList);
            Assert.Equal((mana, summoned), (scene.ManaManager.Mana, units.Count));

            // Every card the mana allows is used; the enemy routine sends its units; they fight until the enemy base falls.
            var enemies = new HashSet<BattleUnit>();
            int frames = this.Run(scene, () =>
            {
                UseAffordableCards(scene);
                enemies.UnionWith((List<BattleUnit>)Field(scene.UnitManager, "enemyBattleUnitList"));
            });
            Assert.Equal((BattleResultType.Win, 0), (scene.ResultManager.Result, scene.BattleField.EnemyBase.Life));
            Assert.InRange(scene.BattleField.PlayerBase.Life, 1, 1000);
            Assert.InRange(frames, 600, 3600);
            Assert.Contains(enemies, enemy => enemy == null);

            // The win hands on to the battle's flow, which turns to the reward.
            Assert.True(FrameLoop.RunUntil(() => { this.PlayEngineAssets(scene); return UnityEngine.SceneManagement.SceneManager.GetSceneByName("Reward").isLoaded; }, 600), Errors);
            // A unit's skeleton materials are engine assets (its clone's material override is empty), so attaching its texture throws.
            Assert.DoesNotContain(FrameLoop.Exceptions, e => !e.ToString().Contains("AttachUnitTexture"));
        }

        [Fact]
        public void AnEliteBattleIsLostWithoutCardsAndHandsOnToTheGameOver()
        {
            var scene = this.StartBattle(2, GameFlowManager.FlowType.ActionSelect_EliteBattle);
            // The yes/no dialog that asks for a retry.
            MakeDialogManager("balloonDoubleButtonDialog");

            int frames = this.Run(scene, () => { });
            Assert.Equal((BattleResultType.Lose, 0, 1500), (scene.ResultManager.Result, scene.BattleField.PlayerBase.Life, scene.BattleField.EnemyBase.Life));
            Assert.InRange(frames, 600, 3600);

            // The loss asks for a retry; declined, the run is over and the flow turns to the result.
            BalloonDoubleButtonDialog dialog = null;
            Assert.True(FrameLoop.RunUntil(() =>
            {
                this.PlayEngineAssets(scene);
                return (dialog = ((List<BaseDialog>)Field(DialogManager.I, "dialogList")).OfType<BalloonDoubleButtonDialog>().FirstOrDefault()) != null;
            }, 600), Errors);
            ((Action)Field(dialog, "onNegative"))();
            Assert.True(DataManager.I.Cache.Local.IsGameOver);
            Assert.True(FrameLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetSceneByName("Result").isLoaded, 600), Errors);
            Assert.DoesNotContain(FrameLoop.Exceptions, e => !e.ToString().Contains("AttachUnitTexture"));
        }

        [Fact]
        public void ANewRunsFirstBattlePlaysTheTutorialToItsEndAndSetsItsFlag()
        {
            var scene = this.StartBattle(1, GameFlowManager.FlowType.ActionSelect_NormalBattle, true);
            var tutorial = (BattleTutorialController)Field(scene, "tutorial");
            var master = DataManager.I.MasterTutorial;

            // Each dialog's OK; at its input steps the bow card, the spear cards' override and a spear card through the card
            // handler, then the skill; the pointer rests on a spear card once the hand has one and nothing is selected.
            Func<int, BattleUnitData> card = id => scene.CardManager.HandUnitList.First(c => c.ID == id);
            var inputs = new Dictionary<BattleTutorialController.Step, Action>
            {
                [BattleTutorialController.Step.BowUnitSummonInput] = () => UseCard(scene, card(master.SummonUnitID)),
                [BattleTutorialController.Step.OverrideInput] = () => ((Action<BattleUnitData>)Field(scene.Input, "onActivateAutoOverride"))(card(master.OverrideUnitID)),
                [BattleTutorialController.Step.SpearUnitSummonInput] = () => UseCard(scene, card(master.OverrideUnitID)),
                [BattleTutorialController.Step.SkillInput] = (Action)Field(scene.Input, "onActivateSkill"),
            };
            int frames = 0;
            while (tutorial.CurrentStep != BattleTutorialController.Step.Finish && frames++ < 3000)
            {
                this.PlayEngineAssets(scene);
                foreach (var dialog in ((List<BaseDialog>)Field(DialogManager.I, "dialogList")).OfType<TutorialDialog>().Where(d => d != null && !Closing(d)))
                    ((Action)Field(dialog, "onPositive"))();
                var spear = scene.CardView.GetCardList(master.OverrideUnitID).FirstOrDefault(c => c.CurrentState == BattleCard.State.WaitHandCard);
                if (scene.CardView.SelectCard == null && spear != null) spear.OnPointerEnter(null);
                if (inputs.TryGetValue(tutorial.CurrentStep, out var input)) input();
                FrameLoop.Step();
            }
            Assert.True(tutorial.CurrentStep == BattleTutorialController.Step.Finish, tutorial.CurrentStep + "\n" + Errors);
            Assert.True(TutorialManager.I.IsFinished(TutorialManager.TutorialType.Battle));
            Assert.True(TutorialManager.I.IsFinished(TutorialManager.TutorialType.ActionSelect));
            Assert.DoesNotContain(FrameLoop.Exceptions, e => !e.ToString().Contains("AttachUnitTexture"));
        }

        [Fact]
        public void TheBossBattleIsWonWithAChapterOneDeckAndItsSecondHalfRuns()
        {
            // The starting deck with a unit from each of chapter 1's battle rewards: 1 from the normal battle's lot, 7 from the elite's.
            var scene = this.StartBattle(3, GameFlowManager.FlowType.ActionSelect_BossBattle, false, 1, 7);
            var units = (List<BattleUnit>)Field(scene.UnitManager, "playerBattleUnitList");
            var heatUp = DataManager.I.MasterSoundSceneBgm.Get(Project.Db.MasterSoundSceneBgmConst.ROW.BossBattleHeatUpBgmRID);
            bool frozen = false, heatedUp = false;
            this.Run(scene, () =>
            {
                UseAffordableCards(scene);
                frozen |= units.Any(unit => unit.IsFreeze);
                heatedUp |= SoundManager.I.PlayingBgmRID == heatUp;
            });
            Assert.Equal((BattleResultType.Win, 0), (scene.ResultManager.Result, scene.BattleField.EnemyBase.Life));
            // Below half its life the enemy character's skill (character 2's freeze) holds the player's units, and the BGM heats up.
            Assert.True(frozen);
            Assert.True(heatedUp);
            Assert.DoesNotContain(FrameLoop.Exceptions, e => !e.ToString().Contains("AttachUnitTexture"));
        }

        private BattleScene StartBattle(int battleId, GameFlowManager.FlowType flow, bool tutorial = false, params int[] rewardUnits)
        {
            // The sound manager prefab's SE mixer has its channels.
            Serialize(Field(Resources.Load<GameObject>("System/SoundManager").GetComponent<SoundManager>(), "seMixer"), "channelNum", 4);
            Boot();
            // The Title's Config scene throws as the README says.
            FrameLoop.Exceptions.Clear();
            var cache = DataManager.I.Cache;
            cache.Game.SetupStartData(1);
            cache.Local.SetBattleID(battleId);
            foreach (var unit in rewardUnits) cache.Game.AddUnit(unit, cache.System.PlayerRank);
            if (!tutorial) TutorialManager.I.AllFinish();
            GameFlowManager.I.ChangeFlow(flow);
            GameFlowManager.I.ChangeGameFlowStep(1);
            GameFlowManager.I.SetSubFlow(GameFlowManager.FlowType.BattleLose_Retry);
            GameFlowManager.I.SetThirdFlow(GameFlowManager.FlowType.BattleLose_Finish);

            // The battle scene's root: its class and views as the stand-in fills a scene, and the managers beside it.
            var prefab = Resources.Load<GameObject>("BattleScene");
            prefab.SetActive(false);
            var root = UnityEngine.Object.Instantiate(prefab);
            foreach (var type in new[] { typeof(ResultManager), typeof(CardManager), typeof(SkillManager), typeof(StateManager), typeof(UnitManager),
                typeof(ManaManager), typeof(EventManager), typeof(CombatManager), typeof(UIManager), typeof(Project.App.Battle.EffectManager) })
            {
                root.AddComponent(type);
            }
            var scene = root.GetComponent<BattleScene>();
            Serialize(root.GetComponent<CardManager>(), "playerCardView", scene.CardView);
            Serialize(root.GetComponent<UnitManager>(), "playerBattleUnitList", new List<BattleUnit>());
            Serialize(root.GetComponent<UnitManager>(), "enemyBattleUnitList", new List<BattleUnit>());
            Serialize(root.GetComponent<UIManager>(), "skillView", scene.SkillView);
            Hold(root.GetComponent<UIManager>());
            Hold(root.GetComponent<EventManager>());
            // The views' references to the scene's managers and camera are those on the root; the hand card's and the
            // unit status view's are their prefabs.
            foreach (var (view, name, target) in new (object, string, Component)[]
            {
                (scene.CardView, "cardManager", root.GetComponent<CardManager>()), (scene.CardView, "manaManager", root.GetComponent<ManaManager>()),
                (scene.CardView, "battleCardPrefab", Resources.Load<GameObject>("BattleCard").GetComponent<BattleCard>()),
                (Field(root.GetComponent<UIManager>(), "battleFieldView"), "unitStatusViewPrefab", Resources.Load<GameObject>("BattleUnitStatusView").GetComponent<BattleUnitStatusView>()),
                (Field(root.GetComponent<EventManager>(), "battleStartCameraEvent"), "cameraController", (Component)Field(scene, "cameraController")),
            })
            {
                var stray = ((Component)Field(view, name)).gameObject;
                stray.SetActive(false);
                UnityEngine.Object.Destroy(stray);
                Serialize(view, name, target);
            }
            // The mana view's charge effect for each mana point.
            Serialize(scene.ManaView, "chargeEffectList", Enumerable.Range(0, ManaManager.ManaMax)
                .Select(_ => UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ManaChargeEffect"), scene.ManaView.transform).GetComponent<ManaChargeEffect>()).ToArray());
            if (tutorial)
            {
                // The tutorial's roots for its arrows (one for each thing it points at) and its background; its dialog.
                var controller = (BattleTutorialController)Field(scene, "tutorial");
                Serialize(controller, "arrowRootList", Enumerable.Range(0, 9).Select(_ => new GameObject().transform).ToArray());
                Serialize(controller, "bgRootList", new[] { new GameObject().transform, new GameObject().transform });
                var dialogs = MakeDialogManager("tutorialDialog", "unitRangeTypeTutorialDialog", "overrideDescriptDialog");
                Serialize(Field(dialogs, "unitRangeTypeTutorialDialog"), "cardImageList", Enumerable.Range(0, 3).Select(_ => new GameObject().AddComponent<UnityEngine.UI.Image>()).ToArray());
            }
            root.SetActive(true);

            // The prefabs the battle instantiates: the unit, the melee weapons with their hit colliders, the effects' Animator.
            BattleTests.HoldUnitPrefab("Battle/Unit/Prefab/BattleUnit");
            foreach (var (name, collider) in new[] { ("MeleeSingle", typeof(SingleAttackCollider)), ("MeleeRange", typeof(RangeAttackCollision)) })
            {
                var weapon = Resources.Load<GameObject>("Battle/Weapon/" + name);
                var hit = new GameObject().AddComponent(collider);
                hit.transform.SetParent(weapon.transform);
                Serialize(weapon.AddComponent<MeleeWeapon>(), "collider", hit);
            }
            ((GameObject)Resources.Load("Battle/Effect/BattleAnimationEffect")).AddComponent<Animator>();

            // The stage scene's field: each base's side and explosion point, the battle line's one lane.
            Action<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> onLoaded = (loaded, mode) =>
            {
                if (loaded.name != "BattleField") return;
                var field = UnityEngine.Object.FindObjectOfType<BattleField>();
                Serialize(field.PlayerBase, "teamType", TeamType.Player);
                Serialize(field.EnemyBase, "teamType", TeamType.Enemy);
                foreach (var side in new[] { field.PlayerBase, field.EnemyBase }) Serialize(side, "explosionEffectPosList", new[] { side.transform });
                foreach (var side in new[] { "player", "enemy" })
                {
                    var lane = new GameObject();
                    lane.transform.SetParent(((GameObject)Field(field.BattleLine, side + "LineRootObject")).transform, false);
                    Serialize(field.BattleLine, side + "LineObjectList", new List<GameObject> { lane });
                }
            };
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += onLoaded;
            try
            {
                // The scene's load as the scene manager runs it, then its start.
                bool done = false;
                Framework.SceneManager.I.StartCoroutine(Load(scene, () => done = true));
                Assert.True(FrameLoop.RunUntil(() => done, 600), Errors);
            }
            finally
            {
                UnityEngine.SceneManagement.SceneManager.sceneLoaded -= onLoaded;
            }
            scene.Init();
            scene.OnApply();
            scene.OnStart();
            Assert.True(FrameLoop.RunUntil(() => { this.PlayEngineAssets(scene); return scene.StateManager.State == State.Battle; }, 600), Errors);
            return scene;
        }

        private static System.Collections.IEnumerator Load(BattleScene scene, Action done)
        {
            yield return scene.OnPreLoad();
            yield return scene.OnLoad();
            done();
        }

        /// <summary>
        /// Each frame, what the battle's engine assets would do: an event whose Animator has been triggered into
        /// its entry reaches its Finish-tagged state; a played card's use effect and a closing dialog end with their
        /// animation events; each attack animation a unit's skeleton starts keys its "attack" event.
        /// </summary>
        private void PlayEngineAssets(BattleScene scene)
        {
            const System.Reflection.BindingFlags Own = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            if (Field(scene.EventManager, "currentEvent") is MonoBehaviour current && current.GetType().GetField("animator", Own)?.GetValue(current) is Animator animator
                && Triggered(animator, "isEntry"))
            {
                current.StopAllCoroutines();
                current.GetType().GetProperty("IsPlaying").SetValue(current, false);
            }
            foreach (var effect in UnityEngine.Object.FindObjectsOfType<BattleCardUseEffect>().Where(e => Field(e, "battleCard") != null))
            {
                typeof(BattleCardUseEffect).GetMethod("OnFinishEffect", Own).Invoke(effect, null);
            }
            foreach (var dialog in UnityEngine.Object.FindObjectsOfType<BaseDialog>().Where(Closing))
            {
                typeof(BaseDialog).GetMethod("OnFinishClose", Own).Invoke(dialog, null);
            }
            foreach (var unit in UnityEngine.Object.FindObjectsOfType<BattleUnit>())
            {
                var state = ((SkeletonAnimation)Field(unit.Skeleton, "skeleton")).AnimationState;
                var entry = state.GetCurrent(0);
                if (entry == null || entry.Animation.Name != unit.UnitData.AttackAnimeName || !this.keyed.Add(entry)) continue;
                ((Delegate)typeof(Spine.AnimationState).GetField("Event", Own).GetValue(state))?.DynamicInvoke(entry, this.attackEvent);
            }
        }

        /// <summary>Whether the dialog's close animation has been triggered.</summary>
        private static bool Closing(BaseDialog dialog)
        {
            return Triggered((Animator)Field(dialog, "animator"), "IsClose");
        }

        private static bool Triggered(Animator animator, string trigger)
        {
            return ((List<KeyValuePair<int, object>>)Field(animator, "parameters")).Any(p => p.Key == Animator.StringToHash(trigger));
        }

        /// <summary>Each unset view field gets its prefab under the owner, as the scene file holds it.</summary>
        private static void Hold(Component owner)
        {
            foreach (var field in owner.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Where(f => f.IsDefined(typeof(SerializeField), false) && f.GetValue(owner) == null))
            {
                var view = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(field.FieldType.Name), owner.transform);
                field.SetValue(owner, view.GetComponent(field.FieldType));
            }
        }

        /// <summary>Every hand card the mana allows is used through the card handler.</summary>
        private static void UseAffordableCards(BattleScene scene)
        {
            foreach (var card in scene.CardManager.HandUnitList.Where(c => c.Cost <= scene.ManaManager.Mana).ToList()) UseCard(scene, card);
        }

        private static void UseCard(BattleScene scene, BattleUnitData card)
        {
            ((Action<BattleUnitData>)Field(scene.Input, "onUseCard"))(card);
        }

        private int Run(BattleScene scene, Action eachFrame)
        {
            int frames = 0;
            while (scene.StateManager.State != State.Finish && frames < 20000)
            {
                this.PlayEngineAssets(scene);
                eachFrame();
                FrameLoop.Step();
                frames++;
            }
            return frames;
        }
    }
}
