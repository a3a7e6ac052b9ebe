/*
 * Shows the used card's sprite and deletes that card when OnFinishEffect is called, so
 * SetBattleCard must run before the effect ends.
 */
using Project.UI;

using UnityEngine;
using UnityEngine.UI;

namespace Project.App.Battle {
    public sealed class BattleCardUseEffect : MonoBehaviour {

        public void SetBattleCard(BattleCard battleCard) {
            this.battleCard = battleCard;
            cardImage.sprite = battleCard.CardSprite;
        }

        private void OnFinishEffect() {
            battleCard.Delete();
        }

        [SerializeField] private Image cardImage = default;

        private BattleCard battleCard;
    }
}
