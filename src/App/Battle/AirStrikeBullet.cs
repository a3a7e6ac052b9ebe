/*
 * Bullet that drops from above onto the seeker's nearest target position. Init places it at that
 * x, startY above bottomY. Each frame Update pulls it down faster and faster. Once it reaches
 * bottomY it damages every defender within AttackRange, spawns the landing effect and destroys
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project.App.Battle {
    public sealed class AirStrikeBullet : BaseBullet {

        public override void Init (BattleUnit unit, List<IDefender> targetList) {
            base.Init(unit, targetList);

            var pos = transform.position;
            pos.x = unit.Seeker.NearestTargetPos;
            pos.y = bottomY + startY;
            transform.position = pos;
        }


        private void Update () {
            elapsed += Time.deltaTime;
            // The fall speed grows with the square of elapsed time. For example, speed 10 at
            // elapsed 0.5 gives 9.8 × 0.25 = 2.45, a fall of 24.5 units per second.
            var gravity = 9.8f * elapsed * elapsed;

            var pos = transform.position;
            pos.y -= speed * gravity * Time.deltaTime;
            transform.position = pos;

            // Only reached at the bottom. The collider is widened to the full attack range around
            // the landing point before hits are checked.
            if (pos.y <= bottomY) {
                collider.Resize(attacker.AttackRange, Collider.Pivot.Center);
                var hitList = collider.CheckHit(attacker.TeamType, targetList);

                foreach (var target in hitList) {
                    target.ApplyDamage(attacker);
                }
                InstantiateLandingEffect(pos.x, pos.y);
                Destroy(gameObject);
            }

            return;
        }


        [SerializeField] private float startY;

        private float bottomY;

        private float elapsed;
    }
}
