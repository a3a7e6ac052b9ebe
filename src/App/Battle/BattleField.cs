/*
 * Holds the scene's player base, enemy base and battle line. SetBasePos puts both bases at the
 * given x and a fixed z, then moves the line roots to the bases' inner collider edges.
 */
using UnityEngine;

namespace Project.App.Battle {

    public sealed class BattleField : MonoBehaviour {

        public BattleBase PlayerBase {
            get { return playerBase; }
        }

        public BattleBase EnemyBase {
            get { return enemyBase; }
        }

        public BattleLine BattleLine {
            get { return battleLine; }
        }

        //どっちものが同じ高さになるように調整する
        public void SetBasePos (float playerPosX, float enemyPosX) {
            // Only x and z change; each base keeps its scene y.
            var pos = playerBase.transform.position;
            pos.x = playerPosX; pos.z = BaseZPos;
            playerBase.transform.position = pos;

            pos = enemyBase.transform.position;
            pos.x = enemyPosX; pos.z = BaseZPos;
            enemyBase.transform.position = pos;

            // Must follow the base moves because it reads their collider edges: the player line
            // starts at the player base's right edge and the enemy line at the enemy base's left
            // edge.
            battleLine.SetLinePos(playerBase.DamageColliderRight, enemyBase.DamageColliderLeft);
        }

        private const float BaseZPos = 5f;

        [SerializeField] private BattleBase playerBase = default;

        [SerializeField] private BattleBase enemyBase = default;

        [SerializeField] private BattleLine battleLine = default;


    }
}
