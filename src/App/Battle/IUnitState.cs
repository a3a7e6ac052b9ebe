namespace Project.App.Battle
{
    /// <summary>
    /// ユニットのステート
    /// </summary>
    public interface IUnitState
    {
        /// <summary>
        /// ステート開始時に呼ばれる
        /// </summary>
        void Init();

        /// <summary>
        /// 毎フレーム値を変化させる
        /// </summary>
        BattleUnit.State Update(BattleUnit unit);
    }
}
