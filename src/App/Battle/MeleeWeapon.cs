/*
 * Moves its attack collider to the seeker's nearest target x and sizes it to the unit's attack
 * range around that point. It damages every defender the collider reports hit and returns them.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Project.App.Battle {
    public sealed class MeleeWeapon : BaseWeapon {

        public override List< IDefender > Attack (BattleUnit unit, List<IDefender> targetList) {
            var pos = transform.position;
            pos.x = unit.Seeker.NearestTargetPos;

            transform.position = pos;
            collider.Resize(unit.UnitData.AttackRange, Collider.Pivot.Center);

            var l_hit = collider.CheckHit(unit.TeamType, targetList);

            foreach (var target in l_hit) {
                target.ApplyDamage(unit); 
            }

            return l_hit;
        }


        [SerializeField] private BaseAttackCollider collider = default;
    }
}
