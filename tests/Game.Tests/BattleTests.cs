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
        private const int EffectRid = 20004, HealSeRid = 20024;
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
                data.MasterDisappearAbility, data.MasterDisappearAbilityParam, data.MasterOtherAbility, data.MasterOtherAbilityParam,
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

            // The unit prefab: the unit, its mover and its skeleton with the animations the unit data names.
            this.unitPrefab = Resources.Load<GameObject>("BattleUnit");
            this.unitPrefab.AddComponent<UnitMover>();
            var skeletonController = this.unitPrefab.AddComponent<UnitSkeletonController>();
            var skeleton = new GameObject("Skeleton").AddComponent<SkeletonAnimation>();
            skeleton.transform.SetParent(this.unitPrefab.transform);
            foreach (var anime in new[] { "wait", "move", "attack", "damage", "death", "overheat" })
            {
                skeleton.skeletonDataAsset.GetSkeletonData(true).Animations.Add(new Spine.Animation(anime, 1f));
            }
            Serialize(skeletonController, "skeleton", skeleton);
            Serialize(skeletonController, "skeletonRenderer", skeleton);
            Serialize(skeletonController, "center", skeleton.transform);
            var statusView = Resources.Load<GameObject>("BattleUnitStatusView").GetComponent<BattleUnitStatusView>();
            Serialize(Field(statusView, "statusEffectIconPrefab"), "iconSpriteList", Enumerable.Range(0, 9).Select(_ => new Sprite()).ToArray());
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

            new OwnUnitRegenerationSkill(3f, 0.1f, EffectRid, HealSeRid).Activate(TeamType.Player, this.scene);
            unit.UpdateUnit();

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
