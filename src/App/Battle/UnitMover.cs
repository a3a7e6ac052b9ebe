/*
 * Moves a unit along the x axis of its battle line, keeping x within battleLine.Left..Right.
 * MoveFront advances it by speed per second in the team's direction, while SetupKnockBack followed
 * by MoveKnockBack eases it backward over a fixed duration.
 */
using Project.Utility;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class UnitMover : MonoBehaviour
    {
        public const float MoveDirectionLeft = -1.0f;
        public const float MoveDirectionRight = 1.0f;

        /// <summary>
        /// Either -1 or 1; forward movement multiplies by it and knock-back subtracts it.
        /// </summary>
        private float moveDirection;
        private BattleLine battleLine;

        private float knockBackStart;
        private float knockBackEnd;
        private float knockBackDuration;

        public void Init(bool isLeft, BattleLine battleLine)
        {
            this.battleLine = battleLine;
            moveDirection = isLeft ? MoveDirectionLeft : MoveDirectionRight;
        }

        public void MoveFront(float moveSpeed)
        {
            var pos = transform.position;
            pos.x = Mathf.Clamp(pos.x + moveSpeed * moveDirection * Time.deltaTime, battleLine.Left, battleLine.Right);
            transform.position = pos;
        }

        public void SetupKnockBack(float dist, float duration)
        {
            knockBackStart = transform.position.x;
            // Knock-back goes opposite to moveDirection: an enemy (-1) at x 5 knocked back by 2
            // ends at 7.
            knockBackEnd = knockBackStart - dist * moveDirection;
            knockBackDuration = duration;
        }

        public bool MoveKnockBack(float elapsed)
        {
            // elapsed / duration is clamped to 0..1, so calls after the duration hold the end
            // point and return true.
            var t = Mathf.Clamp01(elapsed / knockBackDuration);
            var pos = transform.position;
            pos.x = Mathf.Clamp(Easing.EaseOutQuad(knockBackStart, knockBackEnd, t), battleLine.Left, battleLine.Right);
            transform.position = pos;
            return t >= 1.0f;       // t == 1.0f なら完了
        }
    }
}
