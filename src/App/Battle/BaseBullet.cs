/*
 * Shared setup and helpers for projectiles spawned by a unit's weapon. Init must run first: it
 * records the attacker, candidate targets and the attacker's height, and takes the speed from unit
 * data. It also attaches the bullet model and optional flight effect, and builds the onAttackAfter
 * callback. Subclasses then move the bullet in their own Update, use GetNearestTarget to choose
 * the frontmost hit and call InstantiateLandingEffect at impact.
 */
using Project.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Project.App.Battle {

    public abstract class BaseBullet : MonoBehaviour {

        public virtual void Init(BattleUnit unit, List<IDefender> targetList) {
            this.attacker = unit;
            this.targetList = targetList;
            // Captured now so the one-argument InstantiateLandingEffect can place impacts at the
            // attacker's height later.
            this.attackerPosY = unit.transform.position.y;

            speed = unit.UnitData.BulletSpeed;

            var bulletPrefab = AssetLoader.I.GetAsset<GameObject>(unit.UnitData.BulletPrefabRID);

            BulletSocket bulletSocket = null;

            if(bulletPrefab != null) {
                var bullet = Instantiate(bulletPrefab, transform);
                // The model uses the field unit scale mirrored on x, so an x scale of 1 becomes
                // -1.
                var scale = BattleDefine.FieldUnitScale;
                scale.x *= -1f;
                bullet.transform.localScale = scale;
                bulletSocket = bullet.GetComponent<BulletSocket>();
            }

            // A flight effect is made only for an effect RID above 0. If the model has a
            // BulletSocket, the effect is moved to that socket's effect point; otherwise it stays
            // at the bullet's origin.
            if(unit.UnitData.BulletEffectRID > 0) {
                var bulletEffectObj = unit.BattleScene.EffectManager.InstantiateEffect(transform, unit.UnitData.BulletEffectRID, true, unit.TeamType == TeamType.Player);

                if(bulletSocket != null) {
                    bulletEffectObj.transform.position = bulletSocket.effect.transform.position;
                }
            }

            landingEffectRid = unit.UnitData.LandingEffectRID;

            // Subclasses invoke this with their final hit list. It forwards the list to the
            // attacker's AttackAbility, using the scene and unit captured at Init.
            onAttackAfter = hitList => {
                //アタッカーが存在しない場合があるので、ここで空チェックをする
                if(attacker == null) {
                    return;
                }

                attacker.AttackAbility.ActivateAfterAttack(unit.BattleScene, unit, hitList);

            };
        }


        protected IDefender GetNearestTarget (List<IDefender> targetList) {
            // Player bullets look for the smallest left edge, and enemy bullets for the largest
            // right edge. The MaxValue or MinValue start lets the first target win. For example,
            // left edges 5 and 3 pick the 3. An empty list returns null.
            var targetDistance = attacker.TeamType == TeamType.Player? float.MaxValue: float.MinValue;
            IDefender nearestTarget = null;

            foreach (var target in targetList) {

                //ターゲットの当たり判定の左端
                if (attacker.TeamType == TeamType.Player && target.DamageColliderLeft < targetDistance) {
                    targetDistance = target.DamageColliderLeft;
                    nearestTarget = target;
                } else if(attacker.TeamType == TeamType.Enemy && target.DamageColliderRight> targetDistance) {
                    targetDistance = target.DamageColliderRight;
                    nearestTarget = target;
                }
            }

            return nearestTarget;
        }


        /// <summary>
        /// Uses the height captured in Init instead of the bullet's current y.
        /// </summary>
        protected void InstantiateLandingEffect(float posX) {

            InstantiateLandingEffect(posX, attackerPosY);

            return;
        }


        protected void InstantiateLandingEffect (float posX, float posY) {

            // No effect is made when the RID is 0 or below, or when the asset is not loaded.
            if (landingEffectRid <= 0) {
                return;
            }

            var effectPrefab = AssetLoader.I.GetAsset<GameObject>(landingEffectRid);

            if(effectPrefab == null) {
                return;
            }

            var position = new Vector3(posX, posY, transform.position.z + 0.01f);//手前にするためposZは少し下げる
            Instantiate(effectPrefab, position, Quaternion.identity);
        }


        /// <summary>
        /// Shared by subclasses, which resize it before each hit check.
        /// </summary>
        [SerializeField] protected BaseAttackCollider collider = default;

        [SerializeField] protected float speed = 10f;


        protected IAttacker attacker;

        protected List<IDefender> targetList;



        /// <summary> 着弾エフェクトのリソース </summary>
        private int landingEffectRid;


        private float attackerPosY;


        /// <summary>
        /// Null until Init runs, which is why subclasses call it with a null check.
        /// </summary>
        protected System.Action<List<IDefender>> onAttackAfter;
    }
}
