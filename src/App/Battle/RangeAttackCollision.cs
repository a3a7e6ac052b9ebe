/*
 * Range attack hit test: returns every living defender whose damage span overlaps this collider,
 * in list order. teamType is not used.
 */
using System.Collections.Generic;

namespace Project.App.Battle
{
    public sealed class RangeAttackCollision : BaseAttackCollider
    {
        public override List<IDefender> CheckHit(TeamType teamType, List<IDefender> targetList)
        {
            // A fresh list on every call; it is empty when nothing is hit or the target list is
            // empty.
            var hitList = new List<IDefender>();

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

                hitList.Add(target);
            }

            return hitList;
        }
    }
}
