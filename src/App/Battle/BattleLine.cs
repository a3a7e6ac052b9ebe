/*
 * Spawn points for units in each lane on both sides. LineNum counts only the player list. Left and
 * Right read the first player and enemy entries, so both lists need at least one entry. SetLinePos
 * moves only the two root objects along x, carrying their lane children with them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project.App.Battle {

    /// <summary>
    /// Makes Awake run in edit mode too, so the 0.01 scale also applies in the editor.
    /// </summary>
    [ExecuteAlways]
    public sealed class BattleLine : MonoBehaviour {

        public int LineNum {
            get { return playerLineObjectList.Count; }
        }

        public float Left {
            // Throws if the player list is empty.
            get { return playerLineObjectList[0].transform.position.x; }
        }

        public float Right {
            get { return enemyLineObjectList[0].transform.position.x; }
        }


        /// <summary> プレイヤー側のユニットのスポーントランスフォームを取得する</summary>
        public Transform GetPlayerUnitSpawnTransform (int lineIdx) {
            // Throws for a lineIdx outside the player list.
            return playerLineObjectList[lineIdx].transform;
        }


        /// <summary> 敵側のユニットのスポーントランスフォームを取得する</summary>
        public Transform GetEnemyUnitSpawnTransform(int lineIdx) {
            // Indexes the enemy list on its own, so it must hold at least as many entries as the
            // lane indices used.
            return enemyLineObjectList[lineIdx].transform;
        }

        public void SetLinePos (float playerPosX, float enemyPosX) {

            var playerPos = playerLineRootObject.transform.position;
            playerPos.x = playerPosX;
            playerLineRootObject.transform.position = playerPos;

            var enemyPos = enemyLineRootObject.transform.position;
            enemyPos.x = enemyPosX;
            enemyLineRootObject.transform.position = enemyPos;
        }


        private void Awake () {
            // Overrides whatever scale the scene sets, on every Awake.
            transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        }

        [SerializeField] private float space = 40f;

        [SerializeField] private List<GameObject> playerLineObjectList = new List<GameObject>();
        
        [SerializeField] private List<GameObject> enemyLineObjectList = new List<GameObject>();

        [SerializeField] private GameObject playerLineRootObject = default;

        [SerializeField] private GameObject enemyLineRootObject = default;
    }
}
