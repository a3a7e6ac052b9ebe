/*
 * Arcing bullet that travels along x toward the seeker's nearest target position, with y following
 * half a sine wave. Init picks the arc height from the unit's min and max shoot heights by target
 * distance. Each frame the bullet moves and can tilt rotateTarget along its path. Once it is
 * within hitHeight above the start, it tries Attack; if nothing is hit, it still attacks and lands
 * when it reaches targetX.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Project.App.Battle {
    public sealed class HighAngleBullet : BaseBullet {

        public override void Init (BattleUnit unit, List<IDefender> targetList) {
            base.Init(unit, targetList);
            minHeight = unit.UnitData.ShootHeightMin;
            maxHeight = unit.UnitData.ShootHeightMax;

            speed *= unit.TeamType == TeamType.Player? 1: -1;

            initX = transform.position.x;
            initY = transform.position.y;
            targetX = unit.Seeker.NearestTargetPos;

            var xDistance = Mathf.Abs(targetX - initX);
            // Lerp clamps its factor. With min 1, max 3, distance 5 and seek range 10 the height
            // is 2; any distance past the seek range gives 3.
            height = Mathf.Lerp(minHeight, maxHeight, xDistance / unit.UnitData.SeekRange);

            prevX = transform.position.x;
        }


        private void Update () {
            // Skips the frame while time is paused.
            if (Time.timeScale <= 0f) {
                return;
            }
            var pos = transform.position;
            var nextPos = transform.position;
            nextPos.x += speed * Time.deltaTime;
            // Rate is the share of horizontal distance covered, clamped to 0..1. At rate 0.5, sin
            // 90° = 1 puts the bullet at the peak, initY + height; at 0 and 1 it is back at initY.
            var rate = Mathf.Clamp01(Mathf.Abs(nextPos.x - initX) / Mathf.Abs(targetX - initX));

            //y = sin(θ°) (radに変換)
            nextPos.y = initY + Mathf.Sin(rate * 180 * Mathf.Deg2Rad) * height;

            transform.position = nextPos;

            // The angle is measured from +x and negated while descending, so a direction of (1,
            // -1) gives -45°.
            if (rotateTarget != null) {
                var directionVec = (transform.position - pos).normalized;
                var angle = Vector3.Angle(Vector3.right, directionVec);
                
                if(directionVec.y < 0f) {
                    angle *= -1f;
                }

                rotateTarget.transform.eulerAngles = new Vector3(0f, 0f, angle);
            }

            //一定の高さ以下で敵に当たったら消える
            if (hitHeight + initY >= nextPos.y && Attack()) {
                // Destroy takes effect at the end of the frame, so the landing effect can still be
                // spawned after it.
                Destroy(gameObject);
                InstantiateLandingEffect(nextPos.x, nextPos.y);
                return;
            }

            //ターゲットがいなくてもx方向は規定値まで飛ぶようにする
            if (rate >= 1f) {
                // Attack's result is ignored here, so the bullet always ends at the target x.
                Attack();
                InstantiateLandingEffect(nextPos.x, nextPos.y);
                Destroy(gameObject);
            }

            prevX = nextPos.x;
        }


        /// <summary>
        /// The first check covers only the path since the last frame and returns false without
        /// moving the bullet if nothing is hit. Otherwise it snaps to the nearest target's center
        /// and damages everything in AttackRange. It returns whether that second check hit
        /// anything.
        /// </summary>
        private bool Attack () {
            var pos = transform.position;

            collider.Resize(Mathf.Abs(pos.x - prevX), attacker.TeamType == TeamType.Player ? Collider.Pivot.Left : Collider.Pivot.Right);
            //範囲攻撃
            var l_hit = collider.CheckHit(attacker.TeamType, targetList);

            if (l_hit.Count <= 0) {
                return false;
            }
            //プレイヤー陣営なら一番左にいる敵メンバー、敵陣営なら右端の敵メンバーに合わせる
            var nearestTarget = GetNearestTarget(l_hit);
            pos = transform.position;
            //弾の中心に攻撃対象の画像の中心座標を持ってくる
            pos.x = nearestTarget.DamageCenter;
            transform.position = pos;

            //範囲攻撃
            collider.Resize(attacker.AttackRange, Collider.Pivot.Center);
            l_hit = collider.CheckHit(attacker.TeamType, targetList);
            foreach (var target in l_hit) {
                target.ApplyDamage(attacker); 
            }

            return l_hit.Count > 0;
        }



        /// <summary>
        /// Measured above initY, the launch height.
        /// </summary>
        [SerializeField] private float hitHeight = 1.5f;

        [SerializeField] private GameObject rotateTarget = default;


        private float targetX;

        private float initX;

        private float initY;

        private float minHeight;

        private float maxHeight;

        private float height;

        private float prevX;
    }
}
