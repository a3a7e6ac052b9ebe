/*
 * Runs one battle unit as a per-frame state machine. Each frame the caller invokes UpdateUnit,
 * which first rebuilds the buff lists from status effects and abilities. It then applies any state
 * queued by KnockBack or Disappear, and lets the current IUnitState pick the next state. The state
 * classes read the unit's flags, rate lists and UnitData to time wind-up, attack and recovery, and
 * call back into Seek, Move and Attack. Damage, healing and status effects arrive through
 * ApplyDamage, RecoveryLife and AddStatusEffect, and UpdateUnit returns true once the unit reaches
 * Dead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Scene;
using Project.UI;
using UnityEngine;

namespace Project.App.Battle
{
    public class BattleUnit : MonoBehaviour, IActor, IAttacker, IDefender
    {

        public int BattleLineIdx { get; private set; }

        public TeamType TeamType { get; private set; }

        /// <summary>
        /// Life starts at LifeMax in the full Init and every change here keeps it within
        /// 0..LifeMax; Disappear forces it to 0.
        /// </summary>
        public int Life { get; private set; }

        /// <summary>
        /// These stats read straight through UnitData, so they are only valid once an Init overload
        /// has assigned it.
        /// </summary>
        public int LifeMax { get { return UnitData.LifeMax; } }

        public int Power { get { return UnitData.Power; } }

        public float CriticalRate { get { return UnitData.CriticalRate; } }

        public float AttackRange { get { return UnitData.AttackRange; } }

        public MasterUnit.RangeType RangeType { get { return UnitData.RangeType; } }

        public BattleScene BattleScene { get; private set; }

        public UnitMover Mover { get; private set; }

        public UnitSkeletonController Skeleton { get; private set; }

        public UnitSeeker Seeker { get { return seeker; } }

        public BattleUnitData UnitData { get; private set; }

        public BaseWeapon Weapon { get; private set; }

        public ISummonAbility SummonAbility { get; private set; }

        public IMoveAbility MoveAbility { get; private set; }

        public IAttackAbility AttackAbility { get; private set; }

        public IDefenseAbility DefenseAbility { get; private set; }

        public IDisappearAbility DisappearAbility { get; private set; }

        public IOtherAbility OtherAbility { get; private set; }

        /// <summary>
        /// CurrentState indexes stateList, so it must stay a value between Summon and Dead.
        /// </summary>
        public State CurrentState { get; private set; }

        /// <summary>
        /// A pending transition requested from outside the state machine by KnockBack or Disappear;
        /// State.None means nothing is pending, and UpdateUnit applies it at the start of the next
        /// frame.
        /// </summary>
        public State NextState { get; private set; }

        [SerializeField] private Transform statusViewRoot = default;

        [SerializeField] private Collider damageCollider = default;

        [SerializeField] private UnitSeeker seeker = default;

        public Collider DamageCollider { get { return damageCollider; } }

        public float DamageColliderLeft { get { return damageCollider.Left; } }

        public float DamageColliderRight{ get { return damageCollider.Right; } }

        public float DamageCenter { get { return damageCollider.Center; } }

        /// <summary>
        /// Derived from Life, so it turns true both from damage and from Disappear setting Life to
        /// 0.
        /// </summary>
        public bool IsDead { get { return Life <= 0; } }

        public bool IsBase { get { return false; } }

        public float SeekerLeft { get { return seeker.Left; } }

        public float SeekerRight { get { return seeker.Right; } }

        private List<BaseStatusEffect> statusEffectList = new List<BaseStatusEffect>();

        /// <summary>
        /// The four rate lists are cleared and refilled every frame by UpdateStatus, so they only
        /// hold this frame's values from active status effects, the move ability and the other
        /// ability.
        /// </summary>
        public List<float> PowerUpRateList { get; private set; } = new List<float>();

        /// <summary>
        /// AttackBeforeUnitState and AttackUnitState multiply these entries together; an empty list
        /// gives a factor of 1.
        /// </summary>
        public List<float> AttackSpeedUpRateList { get; private set; } = new List<float>();

        /// <summary>
        /// Move multiplies these entries together; an empty list leaves UnitData.MoveSpeed
        /// unchanged.
        /// </summary>
        public List<float> MoveSpeedUpRateList { get; private set; } = new List<float>();

        public List<float> CriticalUpRateList { get; private set; } = new List<float>();

        /// <summary>
        /// Overwritten, not summed, each frame from MoveAbility.DamageCutRate.
        /// </summary>
        public float DamageCutRate { get; private set; }

        /// <summary>
        /// These flags scan statusEffectList on every read, so they reflect effects added or
        /// removed earlier in the same frame.
        /// </summary>
        public bool IsInvincible { get { return statusEffectList.Any(x => x is InvincibleStatusEffect); } }

        public bool IsFreeze { get { return statusEffectList.Any(x => x is FreezeStatusEffect); } }

        /// <summary>
        /// While an OverHeatStatusEffect is present, IdleUnitState plays the overheat animation and
        /// the unit stays idle.
        /// </summary>
        public bool IsCoolTime { get { return statusEffectList.Any(x => x is OverHeatStatusEffect); } }

        public BattleUnitStatusView StatusView { get { return statusView; } }

        /// <summary>
        /// Indexed by (int)State, so the entries must follow the enum order: slot 0 is null for
        /// None and Max has no slot. Each unit builds its own state instances, so the timers inside
        /// them are never shared between units.
        /// </summary>
        private IUnitState[] stateList = new IUnitState[]
        {
            null,
            new SummonUnitState(),
            new IdleUnitState(),
            new MoveUnitState(),
            new AttackBeforeUnitState(),
            new AttackUnitState(),
            new KnockBackUnitState(),
            new DisappearUnitState(),
            new DeadUnitState()
        };

        public enum State
        {
            None,
            Summon,
            Idle,
            Move,
            AttackBefore,
            Attack,
            KnockBack ,
            Disappear,
            Dead,
            Max
        }

        /// <summary>
        /// Chosen in the full Init from the opposite team; Seek and Attack both look for targets in
        /// it.
        /// </summary>
        private List<IDefender> opponentDamageColliderList;

        private BattleUnitStatusView statusView;

        /// <summary>
        /// Holds at most one callback, set by OnDead and invoked by ApplyDamage when Life falls to
        /// 0.
        /// </summary>
        private Action onDead;

        /// <summary>
        /// This overload only caches the skeleton; UpdateUnit depends on abilities, states and
        /// views that only the full overload sets.
        /// </summary>
        public void Init(TeamType teamType)
        {
            Skeleton = GetComponent<UnitSkeletonController>();
        }

        public void Init(TeamType teamType, BattleUnitData unitData)
        {
            Skeleton = GetComponent<UnitSkeletonController>();
            UnitData = unitData;
        }

        /// <summary>
        /// UnitData has to be assigned before Life = LifeMax and the ability factories run, since
        /// both read through it; Mover and Skeleton come from components on the same GameObject.
        /// </summary>
        public void Init(TeamType teamType, BattleScene battleScene, BattleLine battleLine, int lineIdx, BattleUnitData unitData, UnitManager unitManager, BattleUnitStatusView statusView)
        {
            TeamType = teamType;
            BattleLineIdx = lineIdx;
            UnitData = unitData;
            // Player units target the enemy collider list and enemy units target the player list.
            opponentDamageColliderList = teamType == TeamType.Player ? unitManager.EnemyDamageColliderList : unitManager.PlayerDamageColliderList;

            BattleScene = battleScene;
            this.statusView = statusView;
            Life = LifeMax;
            Mover = GetComponent<UnitMover>();
            Skeleton = GetComponent<UnitSkeletonController>();
            Skeleton.Init(teamType, UnitData);
            // Attack can reach this unit through this skeleton callback, besides the direct call
            // AttackUnitState makes when the attack ability is IsAsap.
            Skeleton.OnAttack(() =>
            {
                Attack();
            });
            // Enemies are set up moving toward smaller x and players toward larger x; player
            // skeletons get flipped on X.
            Mover.Init(teamType == TeamType.Enemy, battleLine);
            Seeker.Init(teamType == TeamType.Enemy, unitData.SeekRange);
            Skeleton.SetFlipX(teamType == TeamType.Player);
            EquipWeapon();

            SummonAbility = AbilityFactory.CreateSummonAbility(unitData.SummonAbilityID, unitData.SummonAbilityParamID);
            MoveAbility = AbilityFactory.CreateMoveAbility(unitData.MoveAbilityID, unitData.MoveAbilityParamID);
            AttackAbility = AbilityFactory.CreateAttackAbility(unitData.AttackAbilityID, unitData.AttackAbilityParamID);
            // The defense ability receives LifeMax, unlike the other factory calls.
            DefenseAbility = AbilityFactory.CreateDefenseAbility(unitData.DefenseAbilityID, unitData.DefenseAbilityParamID, LifeMax);
            DisappearAbility = AbilityFactory.CreateDisappearAbility(unitData.DisappearAbilityID, unitData.DisappearAbilityParamID);
            OtherAbility = AbilityFactory.CreateOtherAbility(unitData.OtherAbilityID, unitData.OtherAbilityParamID);

            // Set directly rather than through NextState, so the first UpdateUnit runs
            // SummonUnitState.Update without first calling its Init.
            CurrentState = State.Summon;

            if (unitData.IsOverride)
            {
                BattleScene.EffectManager.InstantiateAuraEffect(this);
            }

            statusView.Setup(TeamType, unitData.Level, unitData.RangeType, statusViewRoot);
            UpdateStatusView();
        }

        public bool UpdateUnit()
        {
            // Status runs before the state update so the states see this frame's rates and the
            // freeze and cool-time flags.
            UpdateStatus();

            // A queued knock-back or disappear replaces whatever state was current, and Init
            // resets that state's timers before its Update runs this same frame.
            if (NextState != State.None)
            {
                CurrentState = NextState;
                stateList[(int)CurrentState].Init();
                NextState = State.None;
            }

            // The new state's Init runs immediately, but its Update waits for the next frame.
            var nextState = stateList[(int)CurrentState].Update(this);
            // 状態が変わった
            if (nextState != CurrentState)
            {
                CurrentState = nextState;
                stateList[(int)CurrentState].Init();
                // Ending the move ability on any exit from Move, e.g. on finding a target, stops
                // it from staying active while attacking.
                if (MoveAbility.IsActivate && CurrentState != State.Move)
                {
                    MoveAbility.DeactivateByEndMoveState();
                }
            }

            // 死亡
            return CurrentState == State.Dead;
        }

        /// <summary>
        /// ステータスの更新
        /// </summary>
        private void UpdateStatus()
        {
            // Clearing first keeps bonuses from piling up across frames; an effect that expired
            // this frame simply isn't added again.
            PowerUpRateList.Clear();
            AttackSpeedUpRateList.Clear();
            MoveSpeedUpRateList.Clear();
            CriticalUpRateList.Clear();
            DamageCutRate = 0;

            // Order matters: status effects are updated and pruned first, then the move ability
            // and other ability append their own rates.
            UpdateStatusEffect();
            UpdateStatusByMoveAbility();
            UpdateStatusByOtherAbility();
        }

        private void UpdateStatusView()
        {
            statusView.SetLife(Life, LifeMax);
        }

        public void Seek()
        {
            // With IsTargetOnlyBase the seeker is told to consider only bases among the opponents.
            Seeker.Seek(opponentDamageColliderList, AttackAbility.IsTargetOnlyBase);
        }

        public void Move()
        {
            // Rates multiply: with 1.2 and 0.5 in the list and MoveSpeed 2, the unit moves at 2 ×
            // 0.6 = 1.2 units per second.
            var moveSpeed = 1f;
            foreach (var rate in MoveSpeedUpRateList)
            {
                moveSpeed *= rate;
            }
            Mover.MoveFront(UnitData.MoveSpeed * moveSpeed);
        }

        public void Attack()
        {
            // Units with a landing sound play it at the hit; otherwise the attack sound plays
            // here.
            if (DataManager.I.MasterSoundUnitSe.Get(this.UnitData.ID).LandingRID > 0)
            {
                SoundManager.I.PlayMulltipleSE(DataManager.I.MasterSoundUnitSe.Get(this.UnitData.ID).LandingRID);
            }
            else
            {
                SoundManager.I.PlayMulltipleSE(DataManager.I.MasterSoundUnitSe.Get(this.UnitData.ID).AttackRID);
            }

            BattleScene.EffectManager.InstantiateEffect(transform.position, UnitData.AttackEffectRID, true, TeamType == TeamType.Player);
            // The attack ability's hooks wrap the weapon hit: ActivateBeforeAttack first, then the
            // weapon resolves hits, then ActivateAfterAttack receives the list of defenders that
            // were hit.
            AttackAbility.ActivateBeforeAttack(BattleScene, this);

            List<IDefender> hitActorList = null;
            // Base-only attackers pass the weapon a filtered list holding only opponents whose
            // IsBase is true.
            if (AttackAbility.IsTargetOnlyBase)
            {
                hitActorList = Weapon.Attack(this, opponentDamageColliderList.FindAll(x => x.IsBase));
            }
            else
            {
                hitActorList = Weapon.Attack(this, opponentDamageColliderList);
            }

            // Attacking ends an active move ability.
            MoveAbility.DeactivateByAttack();
            AttackAbility.ActivateAfterAttack(BattleScene, this, hitActorList);
        }

        public void Disappear()
        {
            // Once Disappear is the current state, further calls do nothing.
            if (CurrentState == State.Disappear)
            {
                return;
            }

            // Life is forced to 0 so IsDead holds even when the unit is removed without damage;
            // the state change itself waits for the next UpdateUnit.
            Life = 0;
            DisappearAbility.Activate(BattleScene, this);
            NextState = State.Disappear;

            if (statusView != null)
            {
                // Unity's equality treats a destroyed object as null, so the statusView != null
                // checks elsewhere skip it afterwards.
                UnityEngine.Object.Destroy(statusView.gameObject);
            }
        }

        public void KnockBack(float dist, float duration)
        {
            // 死亡してたら無効
            if (IsDead)
            {
                return;
            }

            // Ignoring a new knock-back during one keeps the current slide from restarting.
            if (CurrentState == State.KnockBack)
            {   // ノックバック状態の場合は無効
                return;
            }

            Mover.SetupKnockBack(dist, duration);
            NextState = State.KnockBack;
        }

        public void RecoveryLife(int val, int effectRid)
        {
            // 死亡してたら無効
            if (IsDead)
            {
                return;
            }

            SoundManager.I.PlayMulltipleSE(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleGeneralRecovery));
            // Healing is capped: Life 80, LifeMax 100, val 50 gives 100.
            Life = Mathf.Clamp(Life + val, 0, LifeMax);
            InstantiateEffect(effectRid, true);
            UpdateStatusView();
        }

        /// <summary>
        /// 対象からのダメージ計算が必要な場合
        /// </summary>
        /// <param name="attacker"></param>
        public DamageInfo ApplyDamage(IAttacker attacker)
        {
            // The returned DamageInfo is the calculated damage even when defense or invincibility
            // cancels it, because the amount returned by the inner ApplyDamage is not used.
            var dmg = DamageCalculator.CalcDamage(attacker, this);
            ApplyDamage(dmg.DamageVal);
            if (IsDead)
            {
                // 破壊していたら終了
                return dmg;
            }

            // KnockBack still ignores this if the unit is already knocked back.
            if (dmg.IsCritical)
            {   // クリティカルヒットならノックバック効果
                KnockBack(DataManager.I.MasterBattleConfig.KnockBackMoveDistance, DataManager.I.MasterBattleConfig.KnockBackDuration);
            }

            // A null attacker skips the hit hook, so damage without an attacker goes through the
            // same path.
            if (attacker != null)
            {
                // 実際のヒットダメージいくっていてから、評価する
                attacker.AttackAbility.ActivateHit(BattleScene, this);
            }

            return dmg;
        }

        /// <summary>
        /// 計算済みのダメージを適用させる場合
        /// </summary>
        /// <param name="value"></param>
        /// <param name="checkInvincible"></param>
        public int ApplyDamage(int value, bool checkInvincible = true)
        {
            // 防御
            if (DefenseAbility.Activate(BattleScene, this, value))
            {   // 防御成功ならダメージ計算はしない
                // A successful defense cancels the whole hit: no hit effect, no Life change, and 0
                // is returned.
                return 0;
            }

            // 無敵
            if (checkInvincible && IsInvincible)
            {
                // ダメージ計算しない
                return 0;
            }

            // Reached only when neither defense nor invincibility stopped the hit; passing
            // checkInvincible as false bypasses invincibility.
            BattleScene.EffectManager.InstantiateHitEffect(this);

            // ダメージ吸収判定
            if (0 < DefenseAbility.Life)
            {
                // While the defense ability still reports remaining Life, the unit's own Life is
                // left unchanged, yet the full value is returned.
                return value;
            }

            // Life 30 taking 50 becomes 0 and the unit dies.
            Life = Mathf.Clamp(Life - value, 0, LifeMax);
            if (IsDead)
            {
                // Disappear runs before the onDead callback, so the callback sees Life 0 and the
                // Disappear state queued.
                Disappear();
                onDead?.Invoke();
            }

            UpdateStatusView();

            // Returns the requested value, not the amount actually removed: Life 30 taking 50
            // returns 50.
            return value;
        }

        /// <summary>
        /// 状態異常効果の追加
        /// </summary>
        /// <param name="effect"></param>
        public void AddStatusEffect(BaseStatusEffect effect)
        {
            // Passes effect rid 0 to the overload below.
            AddStatusEffect(effect, 0);
        }

        public void AddStatusEffect(BaseStatusEffect effect, int effectRid)
        {
            // タグあり
            if (effect.Tag != BaseStatusEffect.ActivationTag.None)
            {
                // Tagged effects are unique per tag: a later one with the same tag is dropped with
                // no effect, view update or sound. Untagged (None) effects can stack.
                if (statusEffectList.Any(x => x.Tag == effect.Tag))
                {   // 追加済み
                    return;
                }
            }

            statusEffectList.Add(effect);

            // 状態異常エフェクト更新
            InstantiateEffect(effectRid, true);

            // 状態異常View更新
            if (statusView != null)
            {
                statusView.SetStatusEffect(statusEffectList);
            }

            // バフ、デバフの SE をセットする
            PlayStatusEffectSE(effect);
        }

        /// <summary>
        /// 状態異常効果の削除
        /// </summary>
        /// <param name="tag"></param>
        public void RemoveStatusEffect(BaseStatusEffect.ActivationTag tag)
        {
            // Removes every effect with this tag, which for None means all untagged effects.
            if (!ExistsStatusEffect(tag))
            {   // ステータスなし
                return;
            }

            statusEffectList.RemoveAll(x => x.Tag == tag);
            // 状態異常View更新
            if (statusView != null)
            {
                statusView.SetStatusEffect(statusEffectList);
            }
        }

        /// <summary>
        /// 状態異常効果を持っているか
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public bool ExistsStatusEffect(BaseStatusEffect.ActivationTag tag)
        {
            return statusEffectList.Any(x => x.Tag == tag);
        }

        /// <summary>
        /// エフェクトのインスタンス化
        /// </summary>
        /// <param name="rid"></param>
        /// <param name="isFront"></param>
        public GameObject InstantiateEffect(int rid, bool isFront)
        {
            // The effect is created under this unit's transform rather than at a fixed position.
            return BattleScene.EffectManager.InstantiateEffect(transform, rid, isFront, TeamType == TeamType.Player);
        }

        public void Warp(float x, int warpEffectRid, int warpedEffectRid)
        {
            // Only x changes; one effect is left at the old position and another at the new one.
            var pos = transform.position;
            // ワープエフェクト
            BattleScene.EffectManager.InstantiateEffect(pos, warpEffectRid, true, TeamType == TeamType.Player);
            pos.x = x;
            transform.position = pos;
            // ワープしたエフェクト
            BattleScene.EffectManager.InstantiateEffect(pos, warpedEffectRid, true, TeamType == TeamType.Player);
        }

        public void AttachTexture(Texture texture)
        {
            // The coroutine runs on this MonoBehaviour, so it stops if this object is disabled or
            // destroyed.
            StartCoroutine(Skeleton.AttachUnitTexture(texture));
        }

        private void UpdateStatusEffect()
        {
            // 状態異常更新
            for (int i = 0; i < statusEffectList.Count; ++i)
            {
                var effect = statusEffectList[i];
                // Update runs before the finish check, so an effect gets its last tick in the
                // frame it ends.
                effect.Update(this);
                if (effect.isFinish())
                {   // 効果終了
                    // Decrementing i after RemoveAt keeps the loop from skipping the element that
                    // shifts into this slot.
                    statusEffectList.RemoveAt(i--);
                    if (statusView != null)
                    {   // Viewに反映
                        statusView.SetStatusEffect(statusEffectList);
                    }

                    continue;
                }

                // Down effects go into the same lists as up effects; since consumers multiply the
                // entries, each is just another factor.
                switch (effect)
                {
                    case PowerUpStatusEffect powerUp:
                        PowerUpRateList.Add(powerUp.Rate);
                        break;
                    case AttackSpeedUpStatusEffect attackSpeedUp:
                        AttackSpeedUpRateList.Add(attackSpeedUp.Rate);
                        break;
                    case MoveSpeedUpStatusEffect moveSpeedUp:
                        MoveSpeedUpRateList.Add(moveSpeedUp.Rate);
                        break;
                    case CritialRateUpStatusEffect critialRateUp:
                        CriticalUpRateList.Add(critialRateUp.Rate);
                        break;
                    case AttackSpeedDownStatusEffect attackSpeedDown:
                        AttackSpeedUpRateList.Add(attackSpeedDown.Rate);
                        break;
                    case MoveSpeedDownStatusEffect moveSpeedDown:
                        MoveSpeedUpRateList.Add(moveSpeedDown.Rate);
                        break;
                }
            }
        }

        /// <summary>
        /// ステータスの更新(移動アビリティによる発動)
        /// </summary>
        private void UpdateStatusByMoveAbility()
        {
            // A rate of zero or below means the ability grants no bonus, so it adds no factor.
            if (0 < MoveAbility.PowerUpRate)
            {
                PowerUpRateList.Add(MoveAbility.PowerUpRate);
            }
            if (0 < MoveAbility.MoveSpeedUpRate)
            {
                MoveSpeedUpRateList.Add(MoveAbility.MoveSpeedUpRate);
            }
            // Assigned every frame, so damage cut comes only from the move ability.
            DamageCutRate = MoveAbility.DamageCutRate;
        }

        private void UpdateStatusByOtherAbility()
        {
            // The ability gets its per-frame hook before its PowerUpRate is read, so the rate can
            // change on this frame.
            OtherAbility.ActivateByUpdateStatusEffect(BattleScene, this);

            // パワー
            if (0 < OtherAbility.PowerUpRate)
            {
                PowerUpRateList.Add(OtherAbility.PowerUpRate);
            }
        }

        private void EquipWeapon()
        {
            GameObject prefab = null;
            // Each attack type maps to a weapon prefab under Resources.
            switch (UnitData.AttackType)
            {
                case MasterUnit.AttackType.MeleeSingle:
                    prefab = Resources.Load<GameObject>("Battle/Weapon/MeleeSingle");
                    break;
                case MasterUnit.AttackType.MeleeRange:
                    prefab = Resources.Load<GameObject>("Battle/Weapon/MeleeRange");
                    break;
                case MasterUnit.AttackType.DirectFireSingle:
                    prefab = Resources.Load<GameObject>("Battle/Weapon/DirectFireSingle");
                    break;
                case MasterUnit.AttackType.DirectFireRange:
                    prefab = Resources.Load<GameObject>("Battle/Weapon/DirectFireRange");
                    break;
                case MasterUnit.AttackType.HighAngleFireSingle:
                    prefab = Resources.Load<GameObject>("Battle/Weapon/HighAngleFireSingle");
                    break;
                case MasterUnit.AttackType.HighAngleFireRange:
                    prefab = Resources.Load<GameObject>("Battle/Weapon/HighAngleFireRange");
                    break;
                case MasterUnit.AttackType.AirStrikeRange:
                    prefab = Resources.Load<GameObject>("Battle/Weapon/AirStrikeRange");
                    break;
            }

            // An attack type outside these cases loads nothing and leaves Weapon unset.
            if (prefab == null)
            {
                return;
            }

            // Instantiated as a child so the weapon follows the unit.
            var go = Instantiate(prefab, transform);
            Weapon = go.GetComponent<BaseWeapon>();
        }

        /// <summary>
        /// バフ、デバフの SE をセットする
        /// </summary>
        /// <param name="effect"></param>
        private void PlayStatusEffectSE(BaseStatusEffect effect)
        {
            switch (effect)
            {
                // Buffs and debuffs share one sound each; other effect types play no sound.
                case PowerUpStatusEffect _:
                case AttackSpeedUpStatusEffect _:
                case MoveSpeedUpStatusEffect _:
                case CritialRateUpStatusEffect _:
                    SoundManager.I.PlayMulltipleSE(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleGeneralBuff));
                    break;
                case AttackSpeedDownStatusEffect _:
                case MoveSpeedDownStatusEffect _:
                    SoundManager.I.PlayMulltipleSE(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleGeneralDeBuff));
                    break;
            }
        }

        public void OnDead(Action action)
        {
            // Replaces any earlier callback instead of adding to it.
            onDead = action;
        }
    }

    public sealed class SummonUnitState : IUnitState
    {
        // 登場時の待機時間
        float Duration = 0.25f;
        float elapsed;
        /// <summary>
        /// Init doesn't reset this, so the summon effects, abilities and sound run once for this
        /// unit's state object.
        /// </summary>
        private bool isFirstFrame = true;

        public void Init()
        {
        }

        public BattleUnit.State Update(BattleUnit unit)
        {
            // The wait animation plays during the entire summon delay.
            unit.Skeleton.PlayWaitAnime();

            // 召喚時の固有のやつ
            if (isFirstFrame)
            {
                unit.SummonAbility.Activate(unit.BattleScene, unit);
                unit.OtherAbility.ActivateBySummon(unit.BattleScene, unit);

                // Uses the summon ability's effect when it gives one above 0, otherwise the unit's
                // own summon effect.
                var effectRid = unit.SummonAbility.SummonEffectRID;
                if (effectRid <= 0)
                {
                    effectRid = unit.UnitData.SummonEffectRID;
                }
                unit.BattleScene.EffectManager.InstantiateSummonEffect(unit, effectRid);

                // 召喚時の SE
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundUnitSe.Get(unit.UnitData.ID).SummonRID);

                isFirstFrame = false;
            }

            elapsed += Time.deltaTime;

            // With Duration 0.25 the unit stays in Summon for roughly 15 frames at 60 fps before
            // going idle.
            if (elapsed < Duration)
            {
                return BattleUnit.State.Summon;
            }
            return BattleUnit.State.Idle;
        }
    }

    public sealed class IdleUnitState : IUnitState
    {
        public void Init()
        {
        }

        public BattleUnit.State Update(BattleUnit unit)
        {
            // 死んでたら破壊待機
            if (unit.IsDead)
            {
                return BattleUnit.State.Disappear;
            }

            // Cool time takes precedence over freeze and over seeking; the overheat animation
            // replaces the wait animation.
            if (unit.IsCoolTime)
            {   // 冷却中
                unit.Skeleton.PlayOverHeatAnime();
                return BattleUnit.State.Idle;
            }

            unit.Skeleton.PlayWaitAnime();

            if (unit.IsFreeze)
            {   // 行動できない
                return BattleUnit.State.Idle;
            }

            unit.Seek();
            if (unit.Seeker.ExistsTarget)
            {   // 敵を探す
                // Idle goes straight to Attack and skips the AttackBefore wind-up that Move uses.
                return BattleUnit.State.Attack;
            }

            // 移動
            return BattleUnit.State.Move;
        }
    }

    public sealed class MoveUnitState : IUnitState
    {
        /// <summary>
        /// Reset on each entry into Move, so time spent moving accumulates only within one
        /// continuous stretch.
        /// </summary>
        private float moveDuration;

        public void Init()
        {
            moveDuration = 0.0f;
        }

        public BattleUnit.State Update(BattleUnit unit)
        {
            // 死んでたら破壊待機
            if (unit.IsDead)
            {
                return BattleUnit.State.Disappear;
            }

            unit.Skeleton.PlayMoveAnime();

            if (unit.IsFreeze)
            {   // 行動できない
                return BattleUnit.State.Move;
            }

            unit.Seek();
            if (unit.Seeker.ExistsTarget)
            {   // 敵を見つけた
                // A target found while moving leads to the wind-up state first.
                return BattleUnit.State.AttackBefore;
            }

            moveDuration += Time.deltaTime;
            // The move ability fires once per stretch after MoveDuration seconds of moving, unless
            // it is already active.
            if (!unit.MoveAbility.IsActivate && unit.MoveAbility.MoveDuration <= moveDuration)
            {   // 移動アビリティの時間経過で発動
                unit.MoveAbility.Activate(unit);
            }

            unit.Move();

            return BattleUnit.State.Move;
        }
    }

    public sealed class AttackBeforeUnitState : IUnitState
    {
        /// <summary>
        /// Advances by scaled time, so attack speed rates shorten or lengthen the wind-up.
        /// </summary>
        private float timer;
        public void Init()
        {
            timer = 0.0f;
        }

        public BattleUnit.State Update(BattleUnit unit)
        {
            // 死んでたら破壊待機
            if (unit.IsDead)
            {
                return BattleUnit.State.Disappear;
            }

            if (unit.IsFreeze)
            {   // 行動できない
                return BattleUnit.State.AttackBefore;
            }

            unit.Seek();
            if (!unit.Seeker.ExistsTarget)
            {   // 敵が見当たらなくなっら待機に戻る
                // Losing the target cancels the wind-up without attacking.
                return BattleUnit.State.Idle;
            }

            // With AttackBeforeInterval 0.5 and rates 2.0 and 1.0, the product is 2 and the
            // wind-up ends after 0.25 seconds.
            var attackSpeedUpRate = 1.0f;
            foreach (var rate in unit.AttackSpeedUpRateList)
            {
                attackSpeedUpRate *= rate;
            }

            unit.Skeleton.PlayWaitAnime();
            timer += Time.deltaTime * attackSpeedUpRate;
            if (unit.UnitData.AttackBeforeInterval <= timer)
            {
                return BattleUnit.State.Attack;
            }

            return BattleUnit.State.AttackBefore;
        }
    }

    /// <summary>
    /// The timer splits the state into phases: with AttackDuration 0.6 and AttackAfterInterval 0.4
    /// at rate 1, the attack plays until 0.6 s, the recovery lasts until 1.0 s, then the unit goes
    /// idle.
    /// </summary>
    public sealed class AttackUnitState : IUnitState
    {
        private float timer;
        private bool hasAttacked;
        public void Init()
        {
            timer = 0.0f;
            hasAttacked = false;
        }

        public BattleUnit.State Update(BattleUnit unit)
        {
            // 死んでたら破壊待機
            if (unit.IsDead)
            {
                return BattleUnit.State.Disappear;
            }

            // Freeze holds the unit in Attack without advancing the timer.
            if (unit.IsFreeze)
            {   // 行動できない
                return BattleUnit.State.Attack;
            }

            var attackSpeedUpRate = 1.0f;
            foreach (var rate in unit.AttackSpeedUpRateList)
            {
                attackSpeedUpRate *= rate;
            }
            timer += Time.deltaTime * attackSpeedUpRate;

            if (unit.UnitData.AttackDuration + unit.UnitData.AttackAfterInterval <= timer)
            {   // 終了
                return BattleUnit.State.Idle;
            }
            else if (unit.UnitData.AttackDuration <= timer)
            {
                unit.Skeleton.PlayWaitAnime();
                // During recovery the unit keeps seeking and returns to idle early once no target
                // remains.
                unit.Seek();
                if (!unit.Seeker.ExistsTarget)
                {   // 敵が見当たらなくなっら待機に戻る
                    return BattleUnit.State.Idle;
                }
            }
            else
            {
                if (unit.AttackAbility.IsAsap)
                {   // 早めに発動
                    // Attack is called once, on the first frame of the attack window.
                    if (!hasAttacked)
                    {
                        hasAttacked = true;
                        unit.Attack();
                    }
                }
                else
                {
                    // For units with a landing sound, the attack sound plays when the swing starts
                    // and Attack plays the landing sound at the hit.
                    if (!unit.Skeleton.IsPlayingAnime(unit.UnitData.AttackAnimeName)
                        && DataManager.I.MasterSoundUnitSe.Get(unit.UnitData.ID).LandingRID > 0)
                    {   // 近接攻撃
                        SoundManager.I.PlayMulltipleSE(DataManager.I.MasterSoundUnitSe.Get(unit.UnitData.ID).AttackRID);
                    }

                    // Called every frame of the attack phase with the current attack speed rate.
                    unit.Skeleton.PlayAttackAnime(unit.UnitData.AttackDuration, attackSpeedUpRate);
                }
            }

            return BattleUnit.State.Attack;
        }
    }

    public sealed class KnockBackUnitState : IUnitState
    {
        float elapsed;

        public void Init()
        {
            elapsed = 0;
        }

        public BattleUnit.State Update(BattleUnit unit)
        {
            // 死んでたら破壊待機
            if (unit.IsDead)
            {
                return BattleUnit.State.Disappear;
            }

            unit.Skeleton.PlayDamageAnime();
            elapsed += Time.deltaTime;

            // The mover eases toward the knock-back end point and reports completion once elapsed
            // reaches the knock-back duration.
            var isMoveEnd = unit.Mover.MoveKnockBack(elapsed);
            if (!isMoveEnd)
            {   // 移動処理中
                return BattleUnit.State.KnockBack;
            }

            // After the slide the unit reseeks from Idle rather than resuming its earlier state.
            return BattleUnit.State.Idle;
        }
    }

    public sealed class DisappearUnitState : IUnitState
    {
        private const float AnimeDuration = 0.2f;   // アニメーション時間

        /// <summary>
        /// Not reset in Init, so the death effect and sound run only once per unit.
        /// </summary>
        bool isFirstFrame = true;   // 初回フレームかどうか
        float elapsed;              // 経過時間

        public void Init()
        {
        }

        public BattleUnit.State Update(BattleUnit unit)
        {
            if (isFirstFrame)
            {
                // Uses the disappear ability's effect when it gives one above 0, otherwise the
                // unit's death effect.
                var effectRid = unit.DisappearAbility.DisappearEffectRID;
                if (effectRid <= 0)
                {
                    effectRid = unit.UnitData.DeathEffectRID;
                }
                unit.BattleScene.EffectManager.InstantiateDeathEffect(unit, effectRid);
                SoundManager.I.PlayMulltipleSE(DataManager.I.MasterSoundUnitSe.Get(unit.UnitData.ID).DisappearRID);
                isFirstFrame = false;
            }

            unit.Skeleton.PlayDeathAnime();

            elapsed += Time.deltaTime;
            // After 0.2 seconds the unit becomes Dead, which makes UpdateUnit return true.
            if (AnimeDuration <= elapsed)
            {   // 破壊完了
                return BattleUnit.State.Dead;
            }

            return BattleUnit.State.Disappear;
        }
    }

    /// <summary>
    /// Terminal state: it only keeps the death animation playing and never leaves Dead.
    /// </summary>
    public sealed class DeadUnitState : IUnitState
    {
        public void Init()
        {
        }

        public BattleUnit.State Update(BattleUnit unit)
        {
            unit.Skeleton.PlayDeathAnime();
            return BattleUnit.State.Dead;
        }
    }
}
