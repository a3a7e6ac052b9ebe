/*
 * Tutorial dialog that lets the base fill its text and then sets a logo image to the sprite for
 * the language type stored in the cached system config.
 */
namespace Project.UI
{
    using Framework;
    using Project.Common;
    using Project.Component;
    using Project.Db;
    using UnityEngine;
    using UnityEngine.UI;

    public sealed class GameTitleTutorialDialog : TutorialDialog
    {
        [SerializeField]
        private Image logoImage = default;
        [SerializeField]
        private LanguageSprite logoLanguageSprite = default;

        public override void ApplyDialogID(MasterDialogConst.ROW id)
        {
            base.ApplyDialogID(id);

            logoImage.sprite = logoLanguageSprite.GetSprite(
                DataManager.I.Cache.Config.System.LanguageType
            );
        }
    }
}
