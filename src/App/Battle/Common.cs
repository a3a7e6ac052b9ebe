using System;

namespace Project.App.Battle
{
    /// <summary>
    /// Enum
    /// </summary>
    public enum TeamType
    {
        /// <summary>
        /// None means no team has been assigned.
        /// </summary>
        None,
        Player,
        Enemy
    }
    
    /// <summary>
    /// バトルリザルトタイプ
    /// </summary>
    public enum BattleResultType
    {
        /// <summary>
        /// None means the battle has not been decided yet.
        /// </summary>
        None,

        Win,
        Lose,
    }
    
    /// <summary>
    /// バトルスピード
    /// </summary>
    public enum BattleSpeed
    {
        /// <summary>
        /// None means no speed has been set.
        /// </summary>
        None,
        /// <summary>
        /// 通常速度
        /// </summary>
        NormalSpeed,
        /// <summary>
        /// 2倍速
        /// </summary>
        DoubleSpeed,
        /// <summary>
        /// ポーズ
        /// </summary>
        Pause,
    }

    /// <summary>
    /// Base view of any battle actor: team, HP and the horizontal range it searches for targets.
    /// </summary>
    public interface IActor
    {
        /// <summary>
        /// 敵味方
        /// </summary>
        TeamType TeamType { get; }
        
        /// <summary>
        /// HP
        /// </summary>
        int Life { get; }

        /// <summary>
        /// HP上限
        /// </summary>
        int LifeMax { get; }

        /// <summary>
        /// 攻撃シーカーの左座標
        /// </summary>
        float SeekerLeft { get; }

        /// <summary>
        /// 攻撃シーカーの右座標
        /// </summary>
        float SeekerRight { get; }

        /// <summary>
        /// エフェクトインスタンス化
        /// </summary>
        UnityEngine.GameObject InstantiateEffect(int rid, bool isFront);
    }
}
