using Project.App.Battle;
using Project.Common;
using Project.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Battle-side rules (the skill gauge), over the shipped master tables.
    /// </summary>
    public class BattleSideTests : StandInFixture
    {
        private const int DrawCardSkillId = 1;

        public BattleSideTests()
        {
            // Skill 1, character 1's, draws (effect type 2) two cards.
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
