using System.Collections.Generic;
using UnityEngine;

namespace Project.App.Battle
{
    /// <summary>
    /// Finds the nearest living target whose damage box overlaps this seeker's range along the x
    /// axis.
    /// </summary>
    public sealed class UnitSeeker : MonoBehaviour
    {
        [SerializeField] private Collider collider;

        private bool isLeft;

        public bool ExistsTarget { get; private set; }
        public float NearestTargetPos { get; private set; }

        public float Left => collider.Left;
        public float Right => collider.Right;

        /// <summary>
        /// The collider lies on the side the unit faces, ending at the owner: a range of 4 on a
        /// left-facing unit spans from 4 units left of the owner up to the owner.
        /// </summary>
        public void Init(bool isLeft, float range)
        {
            this.isLeft = isLeft;
            collider.Resize(range, this.isLeft ? Collider.Pivot.Left : Collider.Pivot.Right);
        }

        /// <summary>
        /// With isOnlyBase set, every target that is not a BattleBase is skipped; an empty list
        /// leaves ExistsTarget false and NearestTargetPos 0.
        /// </summary>
        public void Seek(List<IDefender> targetList, bool isOnlyBase)
        {
            ExistsTarget = false;
            NearestTargetPos = 0f;

            var minDist = float.MaxValue;
            // Distance is measured from the collider edge at the owner: the right edge for a
            // left-facing unit, the left edge otherwise.
            var basePos = isLeft ? collider.Right : collider.Left;

            foreach (var target in targetList)
            {
                if (!(isOnlyBase && !(target is BattleBase)))
                {
                    if (!target.IsDead && collider.IsHit(target.DamageColliderLeft, target.DamageColliderRight))
                    {
                        ExistsTarget = true;

                        var dist = Mathf.Abs(target.DamageCenter - basePos);
                        if (dist < minDist)
                        {
                            minDist = dist;
                            NearestTargetPos = target.DamageCenter;
                        }
                        continue;
                    }
                }
            }
        }
    }
}
