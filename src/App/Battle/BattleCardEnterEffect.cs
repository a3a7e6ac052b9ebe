/*
 * OnFinishEffect destroys this effect's GameObject; nothing in the class calls it itself.
 */
using UnityEngine;

namespace Project.App.Battle {
    public sealed class BattleCardEnterEffect : MonoBehaviour {

        private void OnFinishEffect() {
            Destroy(gameObject);
        }
    }
}
