using Project.Scene;

namespace Project.App.Battle
{
    /// <summary>
    /// 最前線に召喚する
    /// </summary>
    public sealed class SummonToFrontLineAbility : ISummonAbility
    {
        public int SummonEffectRID { get; private set; }

        public SummonToFrontLineAbility(int summonEffectRid)
        {
            this.SummonEffectRID = summonEffectRid;
        }

        /// <summary>
        /// Warps the unit to its team's front line x, with no warp effects (effect ids 0).
        /// </summary>
        public void Activate(BattleScene battleScene, BattleUnit unit)
        {
            // フロントラインのユニットの位置を取得し設定する
            float x = battleScene.UnitManager.GetFrontLinePos(unit.TeamType);

            // ワープさせる
            unit.Warp(x, 0, 0);
        }
    }
}
