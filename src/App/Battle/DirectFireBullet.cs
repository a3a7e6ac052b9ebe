/*
 * Bullet that flies straight along x, right for the player and left for the enemy. Each frame its
 * collider covers only the distance moved since the last frame, so it cannot skip over a target.
 * On the first hit it snaps to the frontmost target's center and damages everything in
 * AttackRange. It then spawns the landing effect at the attacker's height, runs onAttackAfter and
 * destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project.App.Battle {
    public sealed class DirectFireBullet : BaseBullet {

        public override void Init (BattleUnit unit, List<IDefender> targetList) {
            base.Init(unit, targetList);

            speed *= unit.TeamType == TeamType.Player? 1: -1;
            prevX = transform.position.x;
        }


        private void Update () {
            var pos = transform.position;

            pos.x += speed * Time.deltaTime;


            transform.position = pos;

            // For example, speed 10 at 0.02 s per frame gives a 0.2-wide check.
            collider.Resize(Mathf.Abs(pos.x - prevX), attacker.TeamType == TeamType.Player ? Collider.Pivot.Left : Collider.Pivot.Right);
            prevX = pos.x;
            var l_hit = collider.CheckHit(attacker.TeamType, targetList);

            if (l_hit.Count > 0) {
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
                InstantiateLandingEffect(pos.x);

                onAttackAfter?.Invoke(l_hit);

                Destroy(gameObject);
            }
        }


        /// <summary> ひとつ前のフレームのx座標 </summary>
        private float prevX;
    }
}
