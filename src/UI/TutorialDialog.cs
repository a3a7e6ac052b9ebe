/*
 * Single-button dialog that also shows a title, taking the title text ID from the same master
 * dialog row the base uses for the message and the button.
 */
namespace Project.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using Framework;
    using Project.Common;
    using Project.Data;
    using Project.Db;

    public class TutorialDialog : SingleButtonDialog
    {
        [SerializeField]
        private Text titleText = default;

        public override void ApplyDialogID(MasterDialogConst.ROW id)
        {
            base.ApplyDialogID(id);

            var param = DataManager.I.MasterDialog.Get(id);
            TextManager.I.AttachText(titleText, param.TitleTextID, TextManager.FontType.Common);
        }
    }
}
