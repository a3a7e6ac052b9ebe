/*
 * Fills a list row with the localized incentive-gold label from master text and with the amount
 * followed by a G suffix.
 */
namespace Project.UI
{
    using Framework;
    using Project.Common;
    using Project.Db;
    using UnityEngine;
    using UnityEngine.UI;

    public sealed class ActionSelectIncentiveMoneyListItem : MonoBehaviour
    {
        [SerializeField]
        private Text messageText = default;
        [SerializeField]
        private Text moneyText = default;

        public void ApplyMoney(int money)
        {
            TextManager.I.AttachText(messageText,
                DataManager.I.MasterActionSelectText.Get(MasterActionSelectTextConst.ROW.IncentiveGold),
                TextManager.FontType.Common
            );
            // The amount is shown as plain digits, so 1500 becomes "1500G" with no grouping
            // separators.
            TextManager.I.AttachText(moneyText,
                $"{money}G",
                TextManager.FontType.Common
            );
        }
    }
}
