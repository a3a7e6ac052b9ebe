namespace Project.Db
{
    /// <summary>
    /// マスター攻撃アビリティパラメーター定数テーブル
    /// </summary>
    public sealed class MasterAttackAbilityParamConst
    {
        /// <summary>
        /// Fixed point values where 10000 stands for 1.0; for example, 2500 means 0.25.
        /// </summary>
        public enum COLUMN
        {
            ID,     // ID
            Val1,   // パラメーター1(10000が1.0値）
            Val2,   // パラメーター2(10000が1.0値）
            Val3,   // パラメーター3(10000が1.0値）
        }
    }
}
