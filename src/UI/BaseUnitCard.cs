/*
 * Adds level and cost display to BaseCard, supporting both a single cost text and a cost icon plus
 * mana icon pair.
 */
using Framework;
using Project.Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Project.UI
{
    /// <summary>
    /// カードの基底クラス
    /// </summary>
    public abstract class BaseUnitCard<TParam> : BaseCard<TParam>
    {
        /// <summary>
        /// カードレベル
        /// </summary>
        [SerializeField]
        private Text levelText = default;
        
        /// <summary>
        /// Optional cost text; ApplyCost writes to it only when it is assigned.
        /// </summary>
        [SerializeField]
        private Text costText = default;

        /// <summary>
        /// コストアイコン
        /// </summary>
        [SerializeField]
        private CostIcon costIcon = null;

        /// <summary>
        /// マナアイコングループ
        /// </summary>
        [SerializeField]
        private ManaIconGroup manaIcon = null;
        
        public void ApplyLevel(int level)
        {
            // カードレベル
            levelText.text = level.ToString();
        }

        public void ApplyCost(int cost)
        {
            // The two layouts are handled independently: a card with the text and both icons gets
            // all three updated.
            if (costText != null)
            {
                Debug.Log("UIが古い");
                // カードコスト
                costText.text = cost.ToString();
            }
            
            // The icons are updated only when both are assigned; with just one of them, neither is
            // touched.
            if (costIcon == null || manaIcon == null)
            {
                Debug.Log("UIが古い");
                return;
            }
            costIcon.ApplyCost(cost);
            manaIcon.ApplyMana(cost);
        }
    }
}
