using System.Collections.Generic;
using Project.Scene;
using Project.Data;

namespace Project.App.Battle
{
    /// <summary>
    /// 攻撃するアクター
    /// </summary>
    public interface IAttacker
    {
        /// <summary>
        /// 攻撃力
        /// </summary>
        int Power { get; }

        /// <summary>
        /// クリティカル率
        /// </summary>
        float CriticalRate { get; }

        /// <summary>
        /// 攻撃範囲
        /// </summary>
        float AttackRange { get; }

        /// <summary>
        /// Range category of the attacker, as defined in the unit master data.
        /// </summary>
        MasterUnit.RangeType RangeType { get; }
        
        /// <summary>
        /// チームタイプ
        /// </summary>
        TeamType TeamType { get; }
        
        /// <summary>
        /// Extra attack behaviour of this attacker.
        /// </summary>
        IAttackAbility AttackAbility { get; }
        
        /// <summary>
        /// Attack-up multipliers currently applied; how they are combined is decided by the damage
        /// code.
        /// </summary>
        List<float> PowerUpRateList { get; }
        
        /// <summary>
        /// Critical-rate multipliers currently applied, kept in the same way as the attack-up list.
        /// </summary>
        List<float> CriticalUpRateList { get; }
    }

    /// <summary>
    /// 防御するアクター
    /// </summary>
    public interface IDefender
    {
        /// <summary>
        /// Range category of the defender, as defined in the unit master data.
        /// </summary>
        MasterUnit.RangeType RangeType { get; }

        /// <summary>
        /// ダメージカット
        /// </summary>
        float DamageCutRate { get; }

        /// <summary>
        /// 相手の攻撃を回避できるかどうか
        /// </summary>
        bool IsInvincible { get; }

        /// <summary>
        /// ダメージを受ける対象のCollider
        /// </summary>
        Collider DamageCollider { get; }

        /// <summary>
        /// ダメージコライダーの左端
        /// </summary>
        float DamageColliderLeft { get; }

        /// <summary>
        /// ダメージコライダーの右端
        /// </summary>
        float DamageColliderRight { get; }

        /// <summary>
        /// ダメージ発生座標
        /// </summary>
        float DamageCenter { get; }

        /// <summary>
        /// 死んでいるかどうか
        /// </summary>
        bool IsDead { get; }

        /// <summary>
        /// 王城ユニットかどうか
        /// </summary>
        bool IsBase { get; }

        /// <summary>
        /// 防御側としてのダメージ処理
        /// </summary>
        DamageInfo ApplyDamage(IAttacker attacker);

        /// <summary>
        /// ダメージ後状態
        /// </summary>
        void AddStatusEffect(BaseStatusEffect effect);
        
        /// <summary>
        /// Overload that also names the effect resource to show with the status effect.
        /// </summary>
        void AddStatusEffect(BaseStatusEffect effect, int effectRid);
    }
}
