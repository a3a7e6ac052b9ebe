/*
 * Single-target attack: from the living defenders overlapping this collider, returns at most one.
 * For Player it picks the one with the smallest DamageColliderLeft, and for Enemy the one with the
 * largest DamageColliderRight.
 */
using System.Collections.Generic;

namespace Project.App.Battle
{
    public sealed class SingleAttackCollider : BaseAttackCollider
    {
        public override List<IDefender> CheckHit(TeamType teamType, List<IDefender> targetList)
        {
            var hitList = new List<IDefender>();

            // Starting at the opposite extreme lets the first overlapping target always win. Any
            // other team value matches neither branch below and returns an empty list.
            var nearest = teamType == TeamType.Player ? float.MaxValue : float.MinValue;

            IDefender nearestDefender = null;

            foreach (var target in targetList)
            {
                if (target.IsDead)
                {
                    continue;
                }

                if (!IsHit(target.DamageColliderLeft, target.DamageColliderRight))
                {
                    continue;
                }

                // The comparisons are strict, so on a tie the earlier target in the list is kept.
                if (teamType == TeamType.Player && target.DamageColliderLeft < nearest)
                {
                    nearest = target.DamageColliderLeft;
                    nearestDefender = target;
                }
                else if (teamType == TeamType.Enemy && target.DamageColliderRight > nearest)
                {
                    nearest = target.DamageColliderRight;
                    nearestDefender = target;
                }
            }

            if (nearestDefender != null)
            {
                hitList.Add(nearestDefender);
            }

            return hitList;
        }
    }
}
