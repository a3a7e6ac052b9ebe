/*
 * Fills a unit detail panel from a UnitData and keeps that data for callers to read back.
 * ApplyParam always writes the name, range icon and text, ability description, power and max life.
 * It sets the level, rarity, cost, unit count and speed texts only when those fields are assigned,
 * so the same class works with panel layouts that leave some of them out.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework;
using Project.Component;
using Project.Common;
using Project.Data;

namespace Project.UI
{
	/// <summary>
	/// ユニット詳細
	/// </summary>
	sealed public class UnitDetailView : CardDetailView
	{
        [SerializeField] UnitRangeTypeIcon rangeTypeIcon;
        [SerializeField] Text rangeTypeText;
        [SerializeField] Text abilityDescriptText;

        /// <summary>
        /// レベル
        /// </summary>
        [SerializeField] Text levelText;
        /// <summary>
        /// レアリティ
        /// </summary>
        [SerializeField] Text rarityText;
        /// <summary>
        /// コスト
        /// </summary>
        [SerializeField] Text costText;
        /// <summary>
        /// 引けるユニット枚数
        /// </summary>
        [SerializeField] Text unitNumText;
        /// <summary>
        /// 攻撃力
        /// </summary>
        [SerializeField] Text powerText;
        /// <summary>
        /// 体力
        /// </summary>
        [SerializeField] Text lifeMaxText;
        /// <summary>
        /// 攻撃速度
        /// </summary>
        [SerializeField] Text attackSpeedTypeText;
        /// <summary>
        /// 移動速度
        /// </summary>
        [SerializeField] Text moveSpeedTypeText;

        /// <summary>
        /// 保持カードデータ
        /// </summary>
        public UnitData UnitData
        {
            // Set only by ApplyParam, so it holds the last unit shown.
            get;
            private set;
        }

		//========================================================
		// イベント
		//========================================================

		//--------------------------------------------------------
		/// <summary>
		/// カードの情報を適用
		/// </summary>
		//--------------------------------------------------------
		public void ApplyParam(UnitData param)
		{
            UnitData = param;
            // nameText is not declared here, so it comes from CardDetailView.
            nameText.text = param.Name;
            rangeTypeIcon.SetUnitRangeType(param.RangeType);
            rangeTypeText.text = param.RangeTypeText;
            // Optional fields are null-checked, so a Text that is not assigned just skips its
            // value.
            if (unitNumText != null)
            {
                unitNumText.text = param.UnitNum.ToString();
            }
            abilityDescriptText.text = param.Descript;
            if (levelText != null)
            {
                levelText.text = param.Level.ToString();
            }
            if (rarityText != null)
            {
                rarityText.text = param.RarityText;
            }
            if (costText != null)
            {
                costText.text = param.Cost.ToString();
            }
            powerText.text = param.Power.ToString();
            lifeMaxText.text = param.LifeMax.ToString();
            if (attackSpeedTypeText != null)
            {
                attackSpeedTypeText.text = param.AttackSpeedTypeText;
            }
            if (moveSpeedTypeText != null)
            {
                moveSpeedTypeText.text = param.MoveSpeedTypeText;
            }
        }
    }
}
