/*
 * Tutorial dialog about unit range types. After the base fills the title, message and button, it
 * fills description texts from consecutive battle text rows. It then fills three card images from
 * the tutorial's enemy, override and summon units.
 */
namespace Project.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using Framework;
    using Project.Common;
    using Project.Db;

    public sealed class UnitRangeTypeTutorialDialog : TutorialDialog
    {
        [SerializeField]
        private Image[] cardImageList = default;
        [SerializeField]
        private Text[] descriptTextList = default;

        public override void ApplyDialogID(MasterDialogConst.ROW id)
        {
            base.ApplyDialogID(id);

            //==========================================
            // テキスト
            //==========================================
            for (int i = 0; i < descriptTextList.Length; i++)
            {
                // Text i uses RangeTypeTutorial_closeRange plus i, so these rows have to be
                // consecutive and in the same order as the text array.
                TextManager.I.AttachText(descriptTextList[i],
                    DataManager.I.MasterBattleText.Get(MasterBattleTextConst.ROW.RangeTypeTutorial_closeRange + i),
                    TextManager.FontType.Common);
            }

            //==========================================
            // 画像
            //==========================================
            var enemyUnit = DataManager.I.MasterUnitResource.Get(DataManager.I.MasterTutorial.EnemyUnitID);
            // Image slots are fixed: 0 is the enemy, 1 the override unit and 2 the summon unit,
            // each looked up by unit ID in the unit resource master.
            cardImageList[0].sprite = AssetLoader.I.GetSprite(enemyUnit.CardImageRID);

            var overrideUnit = DataManager.I.MasterUnitResource.Get(DataManager.I.MasterTutorial.OverrideUnitID);
            cardImageList[1].sprite = AssetLoader.I.GetSprite(overrideUnit.CardImageRID);

            var summonUnit = DataManager.I.MasterUnitResource.Get(DataManager.I.MasterTutorial.SummonUnitID);
            cardImageList[2].sprite = AssetLoader.I.GetSprite(summonUnit.CardImageRID);
        }
    }
}
