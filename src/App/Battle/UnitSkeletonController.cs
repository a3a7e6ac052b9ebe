/*
 * Drives one unit's Spine skeleton. Init stores the unit data, scales the renderer, subscribes to
 * skeleton events, picks brightness by team, reads the attack animation's length and applies the
 * skin. The Play methods put named animations from that data on track 0 and skip the call when
 * that animation is already current. AttachUnitTexture gives the unit its own material copies, so
 * brightness and texture changes do not touch the shared originals. An "attack" event keyed in an
 * animation is forwarded to the callback set by OnAttack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class UnitSkeletonController : MonoBehaviour
    {
        /// <summary>
        /// Player units render at full brightness, and enemies at 0.7, which makes them darker.
        /// </summary>
        private const float PlayerUnitBrightness = 1f;

        private const float EnemyUnitBrightness = 0.7f;

        public Transform Center => center;

        [SerializeField] private SkeletonAnimation skeleton;

        [SerializeField] private SkeletonRenderer skeletonRenderer;

        [SerializeField] private Transform center;

        private Material unitMaterial;

        private Material weaponMaterial;

        private BattleUnitData unitData;

        private float brightness = 1f;

        /// <summary>
        /// Stays 1 when the skeleton has no animation named like the attack animation.
        /// </summary>
        private float attackAnimeDuration = 1f;

        private Action onAttack;

        /// <summary>
        /// Resumes one frame after it starts. The keys are copied into a list because the loop
        /// writes back into the same override dictionary. Only the first weapon key and the first
        /// other key receive a copy; later keys keep their existing override.
        /// </summary>
        public IEnumerator AttachUnitTexture(Texture texture)
        {
            yield return null;

            //ユニット本体とその武器でマテリアルを分ける
            foreach (var material in new List<Material>(skeletonRenderer.CustomMaterialOverride.Keys))
            {
                if (material.name.Contains("weapon"))
                {
                    if (weaponMaterial == null)
                    {
                        var originMat = skeletonRenderer.CustomMaterialOverride[material];
                        weaponMaterial = new Material(originMat);
                        skeletonRenderer.CustomMaterialOverride[material] = weaponMaterial;
                    }
                }
                else
                {
                    if (unitMaterial == null)
                    {
                        var originMat = skeletonRenderer.CustomMaterialOverride[material];
                        unitMaterial = new Material(originMat);
                        skeletonRenderer.CustomMaterialOverride[material] = unitMaterial;
                    }
                }
            }

            // Applies whatever brightness Init has set by the time the coroutine reaches this
            // line; the texture goes only to the body material.
            unitMaterial.SetFloat("_Brightness", brightness);
            weaponMaterial.SetFloat("_Brightness", brightness);
            unitMaterial.SetTexture("_MainTex", texture);
        }

        public void Init(TeamType teamType, BattleUnitData data)
        {
            SetUnitData(data);

            // Scales the renderer object, while SetFlipX mirrors the skeleton, so the two do not
            // overwrite each other.
            skeletonRenderer.gameObject.transform.localScale = BattleDefine.FieldUnitScale;

            skeleton.state.Event += OnSkeletonEvent;

            brightness = teamType == TeamType.Player ? PlayerUnitBrightness : EnemyUnitBrightness;

            //再生時間取得
            var anims = skeleton.skeletonDataAsset.GetSkeletonData(true).Animations.Items;
            // If several animations share the name, the last one's duration is kept.
            foreach (var anim in anims)
            {
                if (anim.Name != data.AttackAnimeName)
                {
                    continue;
                }

                attackAnimeDuration = anim.Duration;
            }

            SetSkinName(data.SkinName);
        }

        public void SetUnitData(BattleUnitData data)
        {
            unitData = data;
        }

        public void SetFlipX(bool isFlip)
        {
            skeleton.Skeleton.ScaleX = isFlip ? -1 : 1;
        }

        /// <summary>
        /// Wait, move and overheat loop; attack, damage and death play once. Each resets timeScale
        /// to 1 to undo an attack speed-up.
        /// </summary>
        public void PlayWaitAnime()
        {
            skeleton.timeScale = 1f;
            
            // Calling again while the same animation is current does not restart it.
            if (IsPlayingAnime(unitData.WaitAnimeName))
            {
                return;
            }

            skeleton.AnimationState.SetAnimation(0, unitData.WaitAnimeName, true);
        }

        public void PlayMoveAnime()
        {
            skeleton.timeScale = 1f;
            
            if (IsPlayingAnime(unitData.MoveAnimeName))
            {
                return;
            }

            skeleton.AnimationState.SetAnimation(0, unitData.MoveAnimeName, true);
        }

        /// <summary>
        /// Scales playback so the animation fits the attack time. For example, a 1.5 s animation
        /// with attackDuration 0.5 and speedUpRate 2 gives timeScale 6, so it plays in 0.25 s.
        /// </summary>
        public void PlayAttackAnime(float attackDuration, float speedUpRate)
        {
            //攻撃時間に合わせてアニメーションの再生スピードを変更
            skeleton.timeScale =  attackAnimeDuration / attackDuration * speedUpRate;
            
            // timeScale is set before this check, so a repeated call during an attack still
            // updates the speed.
            if (IsPlayingAnime(unitData.AttackAnimeName))
            {
                return;
            }

            // With no attack animation name, only the speed change happens.
            if (string.IsNullOrEmpty(unitData.AttackAnimeName))
            {
                return;
            }

            skeleton.AnimationState.SetAnimation(0, unitData.AttackAnimeName, false);
        }

        public void PlayDamageAnime()
        {
            skeleton.timeScale = 1f;
            
            if (IsPlayingAnime(unitData.DamageAnimeName))
            {
                return;
            }

            skeleton.AnimationState.SetAnimation(0, unitData.DamageAnimeName, false);
        }

        public void PlayDeathAnime()
        {
            skeleton.timeScale = 1f;
            
            if (IsPlayingAnime(unitData.DeathAnimeName))
            {
                return;
            }

            skeleton.AnimationState.SetAnimation(0, unitData.DeathAnimeName, false);
        }

        public void PlayOverHeatAnime()
        {
            skeleton.timeScale = 1f;
            
            if (IsPlayingAnime(unitData.OverHeatAnimeName))
            {
                return;
            }

            skeleton.AnimationState.SetAnimation(0, unitData.OverHeatAnimeName, true);
        }

        /// <summary>
        /// Checks track 0 only, and returns false when nothing is playing there.
        /// </summary>
        public bool IsPlayingAnime(string name)
        {
            var current = skeleton.AnimationState.GetCurrent(0);
            if (current == null)
            {
                return false;
            }

            return current.Animation.Name == name;
        }

        private void SetSkinName(string name)
        {
            skeleton.Skeleton.SetSkin(name);
            // Resets slots to the setup pose so that attachments from the new skin show.
            skeleton.Skeleton.SetSlotsToSetupPose();
        }

        /// <summary>
        /// Lets an attack's effect happen at the keyframe where the animation fires "attack"; all
        /// other event names are ignored.
        /// </summary>
        private void OnSkeletonEvent(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            var eventName = e.Data.Name;
            if (eventName == "attack")
            {
                onAttack?.Invoke();
            }
        }

        /// <summary>
        /// Replaces any earlier callback; only one is held.
        /// </summary>
        public void OnAttack(Action action)
        {
            onAttack = action;
        }
    }
}
