/*
 * Runs the shop tutorial as a fixed sequence of steps. StartTutorial switches off header and
 * input, creates the arrow and background overlay, and enters the first step. Each step either
 * shows a dialog whose confirm button closes it and calls NextStep, or drives the menu
 * automatically through ShopInputController after half-second delays. NextStep moves to the next
 * enum value, so the Step declaration order is the tutorial order. At Finish, completion is
 * recorded with TutorialManager, saved, and the registered callback runs.
 */
namespace Project.App.Shop
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Project.Scene;
    using Project.Common;
    using Project.UI;
    using Project.Db;

    /// <summary>ショップチュートリアルコントローラーの管理クラス</summary>
    public sealed class ShopTutorialController : MonoBehaviour
    {
        /// <summary>チュートリアルステップ</summary>
        public enum Step
        {
            /// <summary>なし</summary>
            None,
            /// <summary>ショップ基本説明のダイアログ</summary>
            ShopBasicInfomationDialog,
            /// <summary>ショップを開く操作</summary>
            ShopOpen,
            /// <summary>ショップのチュートリアル中のダイアログ</summary>
            ShopDialog,
            /// <summary>リロード中のダイアログ</summary>
            ShopReloadDialog,
            /// <summary>メニューに戻る操作</summary>
            ShopBackMenu,
            /// <summary>アップグレードを開く操作</summary>
            ShopUpgradeOpen,
            /// <summary>アップグレードのチュートリアルダイアログ</summary>
            ShopUpgradeDialog,
            /// <summary>メニューに戻る操作</summary>
            UpgradeBackMenu,
            /// <summary>削除を開く操作</summary>
            ShopDeleteOpen,
            /// <summary>削除のチュートリアルダイアログ</summary>
            ShopDeleteDialog,
            /// <summary>メニューに戻る操作</summary>
            DeleteBackMenu,
            /// <summary>ショップチュートリアル終了ダイアログ</summary>
            ShopTutorialFinishDialog,
            /// <summary>ショップのチュートリアル終了</summary>
            Finish,
        }

        /// <summary>
        /// Values index both arrowRootList and arrowObjList, so the serialized array order must
        /// match.
        /// </summary>
        public enum ArrowPos
        {
            ReloadButton        = 0,
        }

        /// <summary>
        /// Values index bgRootList; AllFront is the usual parent, and ReloadBack is used while the
        /// reload button is highlighted.
        /// </summary>
        public enum BgPos
        {
            AllFront            = 0,
            ReloadBack          = 1,
        }

        /// <summary>
        /// Indices passed to MenuView.SetMenuBlackOut; All marks the count of buttons, so loops
        /// stop before it.
        /// </summary>
        public enum ShopMenuBlackOutObject
        {
            ShopMenuButton      = 0,
            UpgradeMenuButton   = 1,
            DeleteMenuButton    = 2,
            ExitMenuButton      = 3,
            All                 = 4,
        }

        /// <summary>
        /// Length of arrowObjList; it has to cover every ArrowPos value.
        /// </summary>
        private const int ArrowNumMax = 1;

        /// <summary>現在のステップ</summary>
        public Step CurrentStep { get; private set; }

        /// <summary>
        /// arrowRootList and bgRootList are indexed by ArrowPos and BgPos and serve as parents for
        /// the overlay objects.
        /// </summary>
        [SerializeField] private ShopScene scene;
        [SerializeField] private Transform[] arrowRootList;
        [SerializeField] private Transform[] bgRootList;

        /// <summary>
        /// Entries stay null until StartTutorial creates them.
        /// </summary>
        private GameObject[] arrowObjList = new GameObject[ArrowNumMax];
        private TutorialBgView bgView;

        /// <summary>
        /// Set through OnFinish and invoked once the Finish step has saved.
        /// </summary>
        private Action onFinish;

        public void StartTutorial()
        {
            scene.HeaderView.Interactable = false;
            // Input state None stops polled input and shows touchBlock, so only dialogs and the
            // scripted steps move the tutorial forward.
            scene.Input.ChangeState(ShopInputController.State.None);

            // 矢印を初期化
            for (int index = 0; index < arrowObjList.Length; index++)
            {
                // Arrows are created without a parent and hidden; the reload step reparents and
                // shows its arrow.
                arrowObjList[index] = TutorialManager.I.InstantiateArrowObject(null);
                arrowObjList[index].SetActive(false);
            }

            bgView = TutorialManager.I.InstantiateBgView(null);

            ChangeStep(Step.ShopBasicInfomationDialog);
        }

        public void NextStep()
        {
            // Depends on enum order; e.g. from ShopReloadDialog the next step is ShopBackMenu.
            ChangeStep(CurrentStep + 1);
        }

        public bool IsPlayingTutorial
        {
            get
            {
                // None before StartTutorial and Finish after completion both count as not playing.
                return CurrentStep != Step.None && CurrentStep != Step.Finish;
            }
        }

        public bool IsFinished
        {
            get
            {
                // Reads completion from TutorialManager rather than CurrentStep.
                return TutorialManager.I.IsFinished(TutorialManager.TutorialType.Shop);
            }
        }

        /// <summary>
        /// CurrentStep is set before dispatch, so IsPlayingTutorial already reflects the new step
        /// inside its handler; None has no case and does nothing.
        /// </summary>
        private void ChangeStep(Step step)
        {
            CurrentStep = step;

            switch (step)
            {
                case Step.ShopBasicInfomationDialog:
                    ProcShopBasicInfomationDialogStep();
                    break;
                case Step.ShopOpen:
                    ProcShopOpenStep();
                    break;
                case Step.ShopDialog:
                    ProcShopDialogStep();
                    break;
                case Step.ShopReloadDialog:
                    ProcShopReloadDialogStep();
                    break;
                case Step.ShopUpgradeOpen:
                    ProcUpgradeOpenStep();
                    break;
                case Step.ShopUpgradeDialog:
                    ProcUpgradeDialogStep();
                    break;
                case Step.ShopDeleteOpen:
                    ProcDeleteOpenStep();
                    break;
                case Step.ShopDeleteDialog:
                    ProcDeleteDialogStep();
                    break;
                case Step.ShopBackMenu:
                case Step.UpgradeBackMenu:
                case Step.DeleteBackMenu:
                    // All three back steps share one handler: leave the current page, then go
                    // straight to the next step.
                    ProcBackMenuStep();
                    break;
                case Step.ShopTutorialFinishDialog:
                    ProcShopTutorialFinishDialogStep();
                    break;
                case Step.Finish:
                    ProcFinishStep();
                    break;
            }
        }

        private void ProcShopBasicInfomationDialogStep()
        {
            // ダイアログ
            bgView.transform.SetParent(bgRootList[(int)BgPos.AllFront]);
            // The background is hidden rather than closed after this dialog because later steps
            // show it again.
            bgView.Open();
            var dialog = DialogManager.I.InstantiateTutorialShopBasicInfomationDialog();
            dialog.OnPositive(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                dialog.Close(() =>
                {
                    bgView.Hide();
                    NextStep();
                });
            });
        }

        private void ProcShopOpenStep()
        {
            // After 0.5 s, opens whichever menu entry the cursor currently selects.
            StartCoroutine(ProcOpenTutorialShopMenu());
        }

        private void ProcShopDialogStep()
        {
            // The dialog appears 0.5 s after the step starts, then confirm advances the step.
            StartCoroutine(ProcDelayAction(() => {
                bgView.Show();
                var dialog = DialogManager.I.InstantiateTutorialShopDialog();
                dialog.OnPositive(() =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
            }));
        }

        private void ProcShopReloadDialogStep()
        {
            // 矢印をセットする
            arrowObjList[(int)ArrowPos.ReloadButton].transform.SetParent(arrowRootList[(int)ArrowPos.ReloadButton], false);
            arrowObjList[(int)ArrowPos.ReloadButton].SetActive(true);
            bgView.transform.SetParent(bgRootList[(int)BgPos.ReloadBack]);
            SetMenuButtonBlackOut(true);
            scene.MoneyView.SetActiveBlackOut(true);
            scene.HeaderView.SetActiveAllBlackOutObject(true);

            // ダイアログ
            var dialog = DialogManager.I.InstantiateTutorialShopReloadDialog();
            dialog.OnPositive(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                bgView.Hide();
                // The background is hidden at once on confirm; the arrow, background parent and
                // blackouts are restored only after the dialog has closed, then the step advances.
                dialog.Close(() =>
                {
                    // 矢印を消す
                    arrowObjList[(int)ArrowPos.ReloadButton].SetActive(false);
                    // 背景を戻す
                    bgView.transform.SetParent(bgRootList[(int)BgPos.AllFront]);
                    // ハイライトを消す
                    scene.MoneyView.SetActiveBlackOut(false);
                    SetMenuButtonBlackOut(false);
                    scene.HeaderView.SetActiveAllBlackOutObject(false);
                    NextStep();
                });
            });
        }

        private void ProcUpgradeOpenStep()
        {
            // Moves the menu cursor down one entry and opens it, so each use opens the entry below
            // the current one.
            StartCoroutine(ProcOpenNextTutorialShopMenu());
        }

        private void ProcUpgradeDialogStep()
        {
            StartCoroutine(ProcDelayAction(() => {
                bgView.Show();
                var dialog = DialogManager.I.InstantiateTutorialShopUpgradeDialog();
                dialog.OnPositive(() =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    bgView.Hide();
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
            }));
        }

        private void ProcDeleteOpenStep()
        {
            StartCoroutine(ProcOpenNextTutorialShopMenu());
        }

        private void ProcDeleteDialogStep()
        {
            StartCoroutine(ProcDelayAction(() => {
                bgView.Show();
                var dialog = DialogManager.I.InstantiateTutorialShopDeleteDialog();
                dialog.OnPositive(() =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    bgView.Hide();
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
            }));
        }

        private void ProcBackMenuStep()
        {
            StartCoroutine(ProcDelayAction(() => {
                // The simulated cancel is followed at once by NextStep, so the next open step
                // begins as the page closes.
                scene.Input.PlayTutorialOnCancelPage();
                NextStep();
            }));
        }

        private void ProcShopTutorialFinishDialogStep()
        {
            // The cursor keeps moving down every 0.5 s until Shop is selected; if Shop is already
            // selected the dialog appears with no delay.
            StartCoroutine(ProcSelectShopMenu(() => {
                bgView.Show();
                var dialog = DialogManager.I.InstantiateTutorialShopTutorialFinishDialog();
                dialog.OnPositive(() =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    dialog.Close(() =>
                    {
                        // Close rather than Hide, since no later step shows the background again.
                        bgView.Close();
                        NextStep();
                    });
                });
            }));
        }

        private void ProcFinishStep()
        {
            // Order matters: mark the tutorial finished, save, then notify the owner.
            TutorialManager.I.Finish(TutorialManager.TutorialType.Shop);
            DataManager.I.SaveTutorialData();
            onFinish?.Invoke();
        }

        private IEnumerator ProcDelayAction(Action action)
        {
            // Fixed half-second pause before running the action.
            yield return new WaitForSeconds(0.5f);
            action?.Invoke();
        }

        private IEnumerator ProcOpenTutorialShopMenu()
        {
            yield return new WaitForSeconds(0.5f);
            // 強制的にタッチしたことにする
            scene.Input.PlayTutorialOnSelectedMenu();
        }

        private IEnumerator ProcOpenNextTutorialShopMenu()
        {
            yield return new WaitForSeconds(0.5f);
            // false moves down, as CursorDown does in the input controller; a second 0.5 s pause
            // follows before the entry is opened.
            scene.MenuView.MoveCursor(false);
            yield return new WaitForSeconds(0.5f);
            // 強制的にタッチしたことにする
            scene.Input.PlayTutorialOnSelectedMenu();
        }

        private IEnumerator ProcSelectShopMenu(Action onFinish)
        {
            // The check runs before any wait, so no move happens when Shop is already selected.
            while (scene.MenuView.CurrentSelectMenu != ShopMenuView.Menu.Shop)
            {
                scene.MenuView.MoveCursor(false);
                yield return new WaitForSeconds(0.5f);
            }
            onFinish?.Invoke();
        }

        private void SetMenuButtonBlackOut(bool isBlackOut)
        {
            // Runs i from 0 to 3, covering the shop, upgrade, delete and exit buttons but not All.
            for (int i = 0; i < (int)ShopMenuBlackOutObject.All; i++)
            {
                scene.MenuView.SetMenuBlackOut(i, isBlackOut);
            }
        }

        /// <summary>終了時のコールバック</summary>
        public void OnFinish(Action action) => onFinish = action;
    }
}
