using Project.App.Battle;
using Project.Common;
using Project.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Battle-side rules found broken while hunting gaps, each over master tables written here.
    /// </summary>
    public class BattleSideGapTests : StandInFixture
    {
        private const int DrawCardSkillId = 5;

        public BattleSideGapTests()
        {
            this.UseOwnResources(false);
            // Skill 5 draws (effect type 2) Val1 = 2 cards at level 1.
            WriteTable("db_mst_skill", new[] { DrawCardSkillId, 0, 0, 2, 0, 0, 0, 0 });
            WriteTable("db_mst_skill_param", new[] { DrawCardSkillId, 1, 2, 0, 0 });
            new GameObject().AddComponent<DataManager>();
            DataManager.I.MasterSkill.Load();
            DataManager.I.MasterSkillParam.Load();
        }

        [Fact]
        public void SkillGaugeFillsByRecoveryAndIsMaxOnlyWhenFull()
        {
            var skill = new GameObject().AddComponent<SkillManager>();
            // Gauge max 100, starting at 0; using a card gives 30 and a kill 20.
            skill.Setup(DrawCardSkillId, 1, 0f, 100f, 0f, 30f, 20f);
            Assert.False(skill.IsSkillGaugeMax);

            for (int i = 0; i < 3; i++) skill.RecoveryByUseUnitCard();
            Assert.Equal(0.9f, skill.ChargeRate, 3);
            Assert.False(skill.IsSkillGaugeMax);

            skill.RecoveryByEnemyUnitKill();
            Assert.Equal(1f, skill.ChargeRate, 3);
            Assert.True(skill.IsSkillGaugeMax);

            skill.ConsumeAll();
            Assert.False(skill.IsSkillGaugeMax);
        }
    }
}
