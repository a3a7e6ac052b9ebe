/*
 * Identifies the dialog sub-scene and passes each input interface change on to DialogManager.I.
 */
using Framework;
using Project.Common;

namespace Project.Scene
{
    /// <summary>
    /// ダイアログシーン
    /// </summary>
    public sealed class DialogScene : SubScene
    {
        public override BaseScene.SceneID ID => SceneID.Dialog;

        public override void OnChangeInputInterface()
        {
            DialogManager.I.OnChangeInputInterface();
        }
    }
}
