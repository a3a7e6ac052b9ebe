/*
 * Fills a unit detail panel from a UnitData and can preview the stats of the unit's next level.
 * ApplyUnitData sets the fixed row titles from the master common text table, writes the unit's own
 * values, and refreshes the embedded card. It then shows or hides the level-up objects based on
 * the caller's flag and the level cap. Awake hides the upgrade effect, and PlayUpgradeEffect later
 * passes the caller's callbacks to it.
 */
using UnityEngine;
using UnityEngine.UI;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Define;

namespace Project.UI
{
    public sealed class NewUnitDetailView : MonoBehaviour
    {
        /// <summary>
        /// Optional preview card; when it is assigned, ApplyUnitData clears its selection state and
        /// rebinds it to the unit being shown.
        /// </summary>
        [SerializeField] private SimpleUnitCard unitCard = null;

        [SerializeField] private Text levelTitleText = null;
        [SerializeField] private Text levelText = null;
        [SerializeField] private Text nameText = null;
        [SerializeField] private Text rarityText = null;
        [SerializeField] private ManaIconGroup manaGroup = null;
        [SerializeField] private CostIcon costIcon = null;
        [SerializeField] private UnitRangeTypeIcon rangeTypeIcon = null;
        [SerializeField] private Text rangeTypeTitle = null;
        [SerializeField] private Text rangeTypeText = null;
        [SerializeField] private Text unitNumTextTitle = null;
        [SerializeField] private Text unitNumText = null;
        [SerializeField] private Text lifeMaxTextTitle = null;
        [SerializeField] private Text lifeMaxText = null;
        [SerializeField] private Text powerTextTitle = null;
        [SerializeField] private Text powerText = null;
        [SerializeField] private Text attackTypeTextTitle = null;
        [SerializeField] private Text attackTypeText = null;
        [SerializeField] private Text seekRangeTextTitle = null;
        [SerializeField] private Text seekRangeText = null;
        [SerializeField] private Text attackSpeedTextTitle = null;
        [SerializeField] private Text attackSpeedText = null;
        [SerializeField] private Text moveSpeedTextTitle = null;
        [SerializeField] private Text moveSpeedText = null;
        [SerializeField] private Text skillTextTitle = null;
        [SerializeField] private Text skillText = null;

        /// <summary>
        /// Each object here is switched on or off together with the level-up preview; ApplyUnitData
        /// loops over it directly, so the array must be assigned, though it may be empty.
        /// </summary>
        [SerializeField] private GameObject[] levelUpObj = null;

        [SerializeField] private Text levelUpBeforeText = null;
        [SerializeField] private Text levelUpAfterText = null;
        [SerializeField] private Text levelUpLifeMaxText = null;
        [SerializeField] private Text levelUpPowerText = null;

        /// <summary>
        /// Hidden in Awake and otherwise driven only through PlayUpgradeEffect.
        /// </summary>
        [SerializeField] private Project.App.Common.UnitCardUpgradeEffect upgradeEffect = null;

        private void Awake()
        {
            // The effect is optional at wake time; a view without one just skips the hide step.
            if (upgradeEffect != null)
            {
                upgradeEffect.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Rewrites every bound label from data, so the same view can be reused for another unit by
        /// calling this again. isShowLevelUp asks for the next-level preview, but the method forces
        /// it to false once the unit is at or above the level cap.
        /// </summary>
        public void ApplyUnitData(UnitData data, bool isShowLevelUp)
        {
            // nameText, rangeTypeText, lifeMaxText, powerText and skillText are written without a
            // null check, unlike the other fields, so they must be assigned in the inspector.
            TextManager.I.AttachText(nameText, data.Name, TextManager.FontType.Common);

            if (rarityText != null)
            {
                TextManager.I.AttachText(rarityText, data.RarityText, TextManager.FontType.Common);
            }

            if (levelText != null) levelText.text = data.Level.ToString();

            // Each title label below gets a fixed row from the master common text table instead of
            // unit data, and is skipped when its field is left unassigned.
            if (levelTitleText != null)
            {
                TextManager.I.AttachText(
                    levelTitleText,
                    DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.UnitLevelTitle),
                    TextManager.FontType.Common);
            }

            if (rangeTypeTitle != null)
            TextManager.I.AttachText(
                rangeTypeTitle,
                DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.UnitType),
                TextManager.FontType.Common);


            if (unitNumTextTitle != null)
                TextManager.I.AttachText(
                    unitNumTextTitle,
                    DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.NumberOfUnits),
                    TextManager.FontType.Common);


            if (lifeMaxTextTitle != null)
                TextManager.I.AttachText(
                    lifeMaxTextTitle,
                    DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.UnitLife),
                    TextManager.FontType.Common);


            if (powerTextTitle != null)
                TextManager.I.AttachText(
                    powerTextTitle,
                    DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.UnitPower),
                    TextManager.FontType.Common);


            if (attackTypeTextTitle != null)
                TextManager.I.AttachText(
                    attackTypeTextTitle,
                    DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.UnitAttackType),
                    TextManager.FontType.Common);


            if (seekRangeTextTitle != null)
                TextManager.I.AttachText(
                    seekRangeTextTitle,
                    DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.UnitRange),
                    TextManager.FontType.Common);


            if (attackSpeedTextTitle != null)
                TextManager.I.AttachText(
                    attackSpeedTextTitle,
                    DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.UnitAttackSpeed),
                    TextManager.FontType.Common);


            if (moveSpeedTextTitle != null)
                TextManager.I.AttachText(
                    moveSpeedTextTitle,
                    DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.UnitMoveSpeed),
                    TextManager.FontType.Common);


            if (skillTextTitle != null)
                TextManager.I.AttachText(
                    skillTextTitle,
                    DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.UnitAbility),
                    TextManager.FontType.Common);

            // Cost feeds both the mana icon group and the cost icon, so when both are assigned
            // they show the same value.
            if (manaGroup != null) manaGroup.ApplyMana(data.Cost);
            if (costIcon != null) costIcon.ApplyCost(data.Cost);
            if (rangeTypeIcon != null) rangeTypeIcon.SetUnitRangeType(data.RangeType);

            TextManager.I.AttachText(rangeTypeText,
                data.RangeTypeText, TextManager.FontType.Common);

            if (unitNumText != null) unitNumText.text = data.UnitNum.ToString();
            lifeMaxText.text = data.LifeMax.ToString();
            powerText.text = data.Power.ToString();

            if (attackTypeText != null)
                TextManager.I.AttachText(attackTypeText,
                    data.AttackTypeText, TextManager.FontType.Common);


            // SeekRange is multiplied by 1000 and floored to an integer, so 1.5 shows as 1500 and
            // 0.0019 shows as 1.
            if (seekRangeText != null) seekRangeText.text = Mathf.FloorToInt(data.SeekRange * 1000f).ToString();



            if (attackSpeedText != null)
                TextManager.I.AttachText(attackSpeedText,
                    data.AttackSpeedTypeText, TextManager.FontType.Common);


            if (moveSpeedText != null)
                TextManager.I.AttachText(moveSpeedText,
                    data.MoveSpeedTypeText, TextManager.FontType.Common);


            // スキル
            TextManager.I.AttachText(skillText,
                    data.Descript, TextManager.FontType.Common);

            // The card is deselected first so that a highlight from an earlier use does not carry
            // over. Then the stats and the sprite found by CardImageRID are applied.
            if (unitCard != null)
            {
                unitCard.SetSelectState(false);

                unitCard.ApplyParam(data);
             

                unitCard.AttachCardImage(AssetLoader.I.GetSprite(data.CardImageRID));
            }

            // With a level cap of N, a unit at level N or above gets no preview, whatever the
            // caller passed.
            if (GameConfig.UnitLevelMax <= data.Level)
            {
                isShowLevelUp = false;
            }

            foreach (var bg in levelUpObj)
            {
                bg.SetActive(isShowLevelUp);
            }

            // The preview shows level L next to L+1, with life and power read from the per-unit
            // master tables at L+1. For example, a level 3 unit shows 3, 4 and the table values
            // for level 4.
            if (isShowLevelUp)
            {
                if (levelUpBeforeText != null) levelUpBeforeText.text = data.Level.ToString();
                if (levelUpAfterText != null) levelUpAfterText.text = (data.Level + 1).ToString();

                if (levelUpLifeMaxText != null)
                {
                    // The lookup is by unit ID, so the life and power master tables need a row for
                    // every unit that can be previewed.
                    var life = DataManager.I.MasterUnitLife.Get(data.ID);
                    levelUpLifeMaxText.text = life.GetLife(data.Level + 1).ToString();
                }

                if (levelUpPowerText != null)
                {
                    var power = DataManager.I.MasterUnitPower.Get(data.ID);
                    levelUpPowerText.text = power.GetPower(data.Level + 1).ToString();
                }
            }
            else
            {
                // Only the stat texts are cleared here; the before and after level texts keep
                // whatever they last showed.
                if (levelUpLifeMaxText != null) levelUpLifeMaxText.text = "";
                if (levelUpPowerText != null) levelUpPowerText.text = "";
            }
        }

        /// <summary>
        /// Both callbacks go straight to the effect's Play. upgradeEffect has no null check here,
        /// so this view must have one assigned before this is called.
        /// </summary>
        public void PlayUpgradeEffect(System.Action onUpgrade, System.Action onFinish)
        {
            upgradeEffect.Play(onUpgrade, onFinish);
        }
    }
}
