/*
 * Empty move ability. It is never active, every rate and the move duration are zero, and Activate
 * and both deactivation methods do nothing. It also has a Reset method, which is empty as well.
 */
namespace Project.App.Battle
{
    /// <summary>
    /// 移動アビリティなし
    /// </summary>
    public sealed class NoneMoveAbility : IMoveAbility
    {
        public float MoveDuration { get { return 0.0f; } }

        public bool IsActivate { get { return false; } }

        public float PowerUpRate { get { return 0.0f; } }
        public float MoveSpeedUpRate { get { return 0.0f; } }
        public float DamageCutRate { get { return 0.0f; } }

        public void Activate(BattleUnit unit)
        {  
        }

        public void Reset()
        {
        }

        public void DeactivateByAttack()
        {
        }

        public void DeactivateByEndMoveState()
        {
        }
    }
}
