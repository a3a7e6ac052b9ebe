/*
 * Abstract attack collider whose subclasses choose which of the candidate defenders an attack
 * hits.
 */
using System.Collections.Generic;

namespace Project.App.Battle
{
    public abstract class BaseAttackCollider : Collider
    {
        public abstract List<IDefender> CheckHit(TeamType teamType, List<IDefender> targetList);
    }
}
