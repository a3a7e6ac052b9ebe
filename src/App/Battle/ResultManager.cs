/*
 * Decides the battle outcome from base life. Once a base's life reaches zero or below, CheckResult
 * stores Win or Lose in Result and returns true; otherwise it returns false.
 */
using Framework;
using Project.Scene;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class ResultManager : MonoBehaviour
    {
        public BattleResultType Result { get; private set; }

        public bool CheckResult(BattleScene scene)
        {
            // The enemy base is checked first, so if both bases are down in the same check the
            // result is Win.
            if (scene.BattleField.EnemyBase.Life <= 0)
            {
                Result = BattleResultType.Win;
                return true;
            }
            else if (scene.BattleField.PlayerBase.Life <= 0)
            {
                Result = BattleResultType.Lose;
                return true;
            }

            return false;
        }
    }
}
