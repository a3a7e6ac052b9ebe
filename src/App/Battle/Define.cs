/*
 * Declares the ability and skill interfaces for battle units, split by trigger: movement, summon,
 * disappearance, defense, attack, other and side-wide skills. The methods take the BattleScene and
 * usually the acting BattleUnit, so implementations can read or change both at activation.
 */
using System.Collections.Generic;
using UnityEngine;
using Project.Scene;

namespace Project.App.Battle
{
    /// <summary>
    /// Activate receives the unit it runs on. The two Deactivate methods tell apart a move stopped
    /// by the unit attacking and one stopped by its move state ending.
    /// </summary>
    public interface IMoveAbility
    {
        // 移動実行にかかる時間
        float MoveDuration { get; }

        // 攻撃時に発動中かどうか
        bool IsActivate { get; }
        
        // 攻撃力上昇倍率
        float PowerUpRate { get; }

        // 移動スピードアップ倍率
        float MoveSpeedUpRate { get; }

        // ダメージカット倍率
        float DamageCutRate { get; }
        
        // 移動を発動させる
        void Activate(BattleUnit unit);
        
        // 攻撃を行うことで移動を中断させる
        void DeactivateByAttack();

        // 移動状態終了時に移動を中断させる
        void DeactivateByEndMoveState();
    }
    
    /// <summary>
    /// Unlike ISummonAbility, it can act both once at summon and repeatedly on each StatusEffect
    /// update, and it also contributes a power multiplier.
    /// </summary>
    public interface IOtherAbility
    {
        // 攻撃力上昇倍率
        float PowerUpRate { get; }

        // 召喚時発動
        void ActivateBySummon(BattleScene battleScene, BattleUnit unit);
        
        // バトルシーン内のStatusEffect更新時発動
        void ActivateByUpdateStatusEffect(BattleScene battleScene, BattleUnit unit);
    }
    
    /// <summary>
    /// The effect RID and Activate both belong to the summon moment.
    /// </summary>
    public interface ISummonAbility
    {
        // 召喚演出時のエフェクトのRID
        int SummonEffectRID { get; }

        // 召喚時発動
        void Activate(BattleScene battleScene, BattleUnit unit);
    }

    /// <summary>
    /// Takes a team instead of a unit, so activation applies to one side of the battle rather than
    /// to a single unit.
    /// </summary>
    public interface ISkill
    {
        // スキル発動
        void Activate(TeamType teamType, BattleScene battleScene);
    }

    /// <summary>
    /// Mirrors ISummonAbility for the moment a unit disappears.
    /// </summary>
    public interface IDisappearAbility
    {
        // 消失演出時のエフェクトのRID
        int DisappearEffectRID { get; }

        // 消失時発動
        void Activate(BattleScene battleScene, BattleUnit unit);
    }

    /// <summary>
    /// Activate receives the incoming damage amount and reports a bool result back to its caller.
    /// </summary>
    public interface IDefenseAbility
    {
        int Life { get; }

        // 攻撃時発動
        bool Activate(BattleScene battleScene, BattleUnit unit, int damage);
    }

    /// <summary>
    /// The three hooks bracket one attack: before it, on a hit, and after it, when the list of
    /// defenders that were hit is passed in.
    /// </summary>
    public interface IAttackAbility
    {
        /// <summary>
        /// 直接攻撃かどうか
        /// </summary>
        bool IsDirectAttack { get; }
        
        /// <summary>
        /// 直接攻撃を行う場合のダメージ倍率
        /// </summary>
        float DirectAttackDamageRate { get; }

        /// <summary>
        /// 最優先ターゲットかどうか（相手王城と他対象の両方がレンジにいる時、王城をターゲットにする）
        /// </summary>
        bool IsTargetOnlyBase { get; }
        
        /// <summary>
        /// 出現後すぐに攻撃を開始するかどうか
        /// </summary>
        bool IsAsap { get; }

        // 攻撃前の発動
        void ActivateBeforeAttack(BattleScene battleScene, BattleUnit unit);

        // 攻撃後の発動
        void ActivateAfterAttack(BattleScene battleScene, BattleUnit unit, List<IDefender> hitList);

        // 攻撃ヒット時の発動
        void ActivateHit(BattleScene battleScene, BattleUnit unit);
    }
}
