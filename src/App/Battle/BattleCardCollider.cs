/*
 * Reports what this card's trigger is overlapping: whether it is over the summon area, and which
 * other battle card it touches. Other code polls the two properties. Each OnTriggerStay clears
 * both and then sets one from the other collider's layer, so when several colliders overlap, the
 * last callback of the physics step decides the values. OnTriggerExit from any collider clears
 * both until the next stay callback.
 */
using UI = Project.UI;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class BattleCardCollider : MonoBehaviour
    {
        [SerializeField] private UI.BattleCard card;

        private const string UnitSummonAreaLayerName = "UnitSummonArea";

        private const string BattleCardLayerName = "BattleCard";

        public bool IsTouchSummonArea { get; private set; }

        public UI.BattleCard BattleCard => card;

        public UI.BattleCard TouchCard { get; private set; }

        private void OnTriggerStay(UnityEngine.Collider other)
        {
            // Clearing first means a stay from a collider on neither layer leaves both properties
            // cleared.
            IsTouchSummonArea = false;
            TouchCard = null;

            if (other.gameObject.layer == LayerMask.NameToLayer(UnitSummonAreaLayerName))
            {
                IsTouchSummonArea = true;
            }
            else if (other.gameObject.layer == LayerMask.NameToLayer(BattleCardLayerName))
            {
                // A collider on the BattleCard layer without a BattleCardCollider leaves TouchCard
                // null.
                var battleCardCollider = other.gameObject.GetComponent<BattleCardCollider>();
                if (battleCardCollider != null)
                {
                    TouchCard = battleCardCollider.BattleCard;
                }
            }
        }

        private void OnTriggerExit(UnityEngine.Collider other)
        {
            IsTouchSummonArea = false;
            TouchCard = null;
        }
    }
}
