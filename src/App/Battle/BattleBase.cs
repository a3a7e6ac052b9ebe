/*
 * MonoBehaviour for one team's base in battle. It holds the base's life, takes damage as a
 * defender, tracks status effects, and drives the castle visuals and damage animations. Setup must
 * run before any damage, because ApplyDamage reads LifeMax, the status view and the EffectManager
 * stored there. AttachCastle must run before Enter or any visual change. Damage moves the base
 * through Normal, MiddleDamage and LargeDamage by life ratio, firing the registered callback on
 * each change. The visuals for a new state change only in AttachCastle and in the two animation
 * coroutines; the large one sets IsBreaked when it finishes.
 */
using Framework;
using Project.Common;
using Project.Component;
using Project.Data;
using Project.Db;
using Project.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Project.Data.MasterUnit;

namespace Project.App.Battle
{
    public sealed class BattleBase : MonoBehaviour, IActor, IDefender
    {
        [SerializeField] private Transform baseRoot;

        /// <summary>
        /// Overlays toggled by UpdateVisual. The middle one is on in any damaged state; the large
        /// one only at LargeDamage.
        /// </summary>
        [SerializeField] private GameObject middleDamageEffectObj;
        [SerializeField] private GameObject largeDamageEffectObj;

        /// <summary>
        /// Anchor points for explosion effects. The middle animation uses index 0 only, and the
        /// large animation uses every entry, so the array needs at least one element.
        /// </summary>
        [SerializeField] private Transform[] explosionEffectPosList;

        [SerializeField] private Quaker quaker;

        /// <summary>
        /// Quake strength and length, passed to the quaker by both damage animations.
        /// </summary>
        [SerializeField] private float quakeMagnitude = 1.0f;
        [SerializeField] private float quakeDuration = 0.75f;

        [SerializeField] private TeamType teamType;

        [SerializeField] private Collider damageCollider;

        [SerializeField] private Transform statusViewRoot;

        private BattleCastle castle;
        /// <summary>
        /// State from the last ApplyDamage. It is compared with the new state so each callback
        /// fires once per transition.
        /// </summary>
        private State currentState;

        private Project.UI.BattleStatusView statusView;

        /// <summary>
        /// Active status effects. UpdateStatusEffect advances and prunes them, and IsInvincible
        /// scans them.
        /// </summary>
        private List<BaseStatusEffect> statusEffectList = new List<BaseStatusEffect>();

        /// <summary>
        /// Life-ratio thresholds: a ratio at or below 0.4 is MiddleDamage, and at or below 0 is
        /// LargeDamage.
        /// </summary>
        private const float MiddleDamageStateRate = 0.4f;
        private const float LargeDamageStateRate = 0.0f;


        /// <summary>
        /// Each callback holds a single handler set by the matching OnChanged method.
        /// </summary>
        private Action onChangedMediumDamageState;
        private Action onChangedLargeDamageState;

        public TeamType TeamType { get { return teamType; } }

        public int Life { get; private set; }
        public int LifeMax { get; private set; }
        public EffectManager EffectManager { get; private set; }

        public Project.Data.MasterUnit.RangeType RangeType
        {
            get
            {
                return Project.Data.MasterUnit.RangeType.None;
            }
        }

        public Collider DamageCollider { get { return damageCollider; } }

        public float DamageColliderLeft
        {
            get
            {
                return damageCollider.Left;
            }
        }

        public float DamageColliderRight
        {
            get
            {
                return damageCollider.Right;
            }
        }

        /// <summary>
        /// Uses the right edge of the damage collider for Player and the left edge for any other
        /// team value.
        /// </summary>
        public float DamageCenter
        {
            get
            {
                switch (teamType)
                {
                    default:
                        return DamageColliderLeft;
                    case Project.App.Battle.TeamType.Player:
                        return DamageColliderRight;
                }
            }
        }

        public bool IsDead
        {
            get
            {
                return Life <= 0;
            }
        }

        public bool IsBase
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A base reports fixed zero seeker bounds.
        /// </summary>
        public float SeekerLeft { get { return 0.0f; } }
        public float SeekerRight { get { return 0.0f; } }

        public bool IsInvincible
        {
            get
            {
                // The base stays invincible while any InvincibleStatusEffect remains in the list,
                // whatever else it holds.
                return this.statusEffectList.Any(x => x is InvincibleStatusEffect);
            }
        }

        public float DamageCutRate { get; private set; }

        public bool IsBreaked { get; private set; }

        private enum State
        {
            Normal,       // 通常（0.4より上）
            MiddleDamage, // 中破壊（0-0.4）
            LargeDamage,  // 大破壊（0）
        }

        /// <summary>
        /// Fills life to the maximum, binds the status view to statusViewRoot, shows the initial
        /// life, and starts in Normal.
        /// </summary>
        public void Setup(int life, EffectManager effectManager, BattleStatusView statusView)
        {
            this.EffectManager = effectManager;
            this.LifeMax = life;
            this.Life = this.LifeMax;
            this.statusView = statusView;
            statusView.Setup(this.TeamType, statusViewRoot);
            this.UpdateStatusView();
            this.currentState = State.Normal;
        }

        /// <summary>
        /// Instantiates the castle prefab under baseRoot and mirrors it for the Enemy team. It then
        /// applies the current state's visuals, so attaching after damage still shows the matching
        /// look.
        /// </summary>
        public void AttachCastle(GameObject prefab)
        {
            var go = GameObject.Instantiate(prefab, this.baseRoot);
            this.castle = go.GetComponent<BattleCastle>();
            this.castle.SetFlipX(this.TeamType == TeamType.Enemy);

            this.UpdateVisual(this.currentState);
        }

        public void UpdateBase()
        {
            this.UpdateStatusEffect();
        }

        /// <summary>
        /// Runs every frame after all Update calls and writes the quaker's current offset into
        /// baseRoot's local position.
        /// </summary>
        private void LateUpdate()
        {
            this.baseRoot.localPosition = this.quaker.QuakeVal;
        }

        private void UpdateStatusEffect()
        {
            // ステータス異常を管理
            for (int i = 0; i < this.statusEffectList.Count; i++)
            {
                var statusEffect = this.statusEffectList[i];

                statusEffect.Update(null);

                if (statusEffect.isFinish())
                {
                    // 行動終了
                    this.statusEffectList.RemoveAt(i);
                    // RemoveAt shifts the next effect into slot i. Stepping i back keeps that
                    // effect from being skipped this frame.
                    i--;
                }
            }
        }

        /// <summary>
        /// ステータス表示を更新します。
        /// </summary>
        private void UpdateStatusView()
        {
            this.statusView.SetLife(Life, LifeMax);
        }

        /// <summary>
        /// 攻撃を受けます
        /// </summary>
        public DamageInfo ApplyDamage(IAttacker attacker)
        {
            // Works out the damage from the attacker and applies only its DamageVal. The full info
            // is returned even when invincibility blocks the damage.
            DamageInfo damageInfo = DamageCalculator.CalcDamage(attacker, this);

            // ダメージを受ける
            // 無敵の場合は受けない
            this.ApplyDamage(damageInfo.DamageVal);
            return damageInfo;
        }

        /// <summary>
        /// While invincible, this returns 0 with no life change, callback, hit effect or view
        /// update. Otherwise it returns the requested value.
        /// </summary>
        public int ApplyDamage(int value, bool checkInvincible = true)
        {
            if (this.IsInvincible)
            {
                return 0;
            }

            // ライフを計算
            this.Life = Mathf.Clamp(this.Life - value, 0, this.LifeMax);

            // Clamping keeps life within 0 to LifeMax. Example: Life 100 of 250 hit for 40 leaves
            // 60, a ratio of 0.24, which is MiddleDamage.
            State newState = this.GetState();
            // A callback fires only on a change of state. A single hit that drops life from Normal
            // straight to zero fires only the large callback.
            if (this.currentState != newState)
            {
                this.currentState = newState;
                if (this.currentState == State.MiddleDamage)
                {
                    this.onChangedMediumDamageState?.Invoke();
                }
                else if (this.currentState == State.LargeDamage)
                {
                    this.onChangedLargeDamageState?.Invoke();
                }
            }

            this.EffectManager.InstantiateHitEffect(this);

            this.UpdateStatusView();
            return value;
        }

        /// <summary>
        /// Both overloads just append the effect; effectRid is ignored, and identical effects
        /// stack.
        /// </summary>
        public void AddStatusEffect(BaseStatusEffect effect)
        {
            this.AddStatusEffect(effect, 0);
        }

        public void AddStatusEffect(BaseStatusEffect effect, int effectRid)
        {
            this.statusEffectList.Add(effect);
        }

        public GameObject InstantiateEffect(int rid, bool isFront) => this.EffectManager.InstantiateEffect(this.transform, rid, isFront, this.TeamType == TeamType.Player);

        /// <summary>
        /// LargeDamage is tested first, so zero life maps to LargeDamage rather than MiddleDamage.
        /// A ratio of exactly 0.4, such as 100 of 250, counts as MiddleDamage.
        /// </summary>
        private State GetState()
        {
            // どの状態か取得
            float life = (float)Life / (float)LifeMax;

            if (life <= LargeDamageStateRate)
            {
                return State.LargeDamage;
            }

            if (life <= MiddleDamageStateRate)
            {
                return State.MiddleDamage;
            }

            return State.Normal;
        }

        public void Enter()
        {
            this.castle.Enter();
        }

        /// <summary>
        /// Needs an attached castle. The middle overlay stays on in LargeDamage too.
        /// </summary>
        private void UpdateVisual(State state)
        {
            this.castle.SetBreaked(state == State.LargeDamage);

            this.middleDamageEffectObj.SetActive(state != State.Normal);
            this.largeDamageEffectObj.SetActive(state == State.LargeDamage);
        }


        /// <summary>
        /// Plays one explosion with sound at the first anchor and starts a quake. After 0.25 s it
        /// switches the visuals to MiddleDamage, then waits 0.5 s more, about 0.75 s in total. The
        /// realtime waits ignore Time.timeScale.
        /// </summary>
        public IEnumerator ProcMiddleDamageAnime()
        {
            // 中ダメージ
            SoundManager.I.PlayMulltipleSE(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleBaseExplosion));
            this.EffectManager.InstantiateBaseExplosionEffect(this, explosionEffectPosList[0].position);
            
            quaker.Quake(this.quakeMagnitude, this.quakeDuration);  // 現在の値が見えると気持ち悪いので、小と大は別でアニメさせる
            yield return new WaitForSecondsRealtime(0.25f);

            // 表示を変更する
            this.UpdateVisual(State.MiddleDamage);
            yield return new WaitForSecondsRealtime(0.5f);
        }

        /// <summary>
        /// Starts one quake, then plays an explosion with sound at every anchor, 0.25 s apart. It
        /// then shows the LargeDamage visuals and waits 0.5 s. With three anchors this takes about
        /// 1.25 s.
        /// </summary>
        public IEnumerator ProcLargeDamageAnime()
        {
            // 大ダメージ
            quaker.Quake(this.quakeMagnitude, this.quakeDuration);  // 現在の値が見えると気持ち悪いので、小と大は別でアニメさせる

            for (int i = 0; i < this.explosionEffectPosList.Length; i++)
            {
                SoundManager.I.PlayMulltipleSE(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleBaseExplosion));
                this.EffectManager.InstantiateBaseExplosionEffect(this, explosionEffectPosList[i].position);
                yield return new WaitForSecondsRealtime(0.25f);
            }

            // 表示を変更する
            this.UpdateVisual(State.LargeDamage);

            yield return new WaitForSecondsRealtime(0.5f);


            // IsBreaked becomes true only here, after the whole sequence, not at the moment life
            // reaches zero.
            this.IsBreaked = true;
        }

        /// <summary>
        /// Assigning replaces any earlier handler instead of adding another.
        /// </summary>
        public void OnChangedMediumDamageState(Action action)
        {
            this.onChangedMediumDamageState = action;
        }

        public void OnChangedLargeDamageState(Action action)
        {
            this.onChangedLargeDamageState = action;
        }
    }
}
