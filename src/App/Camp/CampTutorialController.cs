/*
 * Runs the camp screen tutorial as a fixed sequence of dialog steps. StartTutorial locks the
 * header and scene input, creates the arrow and background overlay from TutorialManager, and
 * enters the first step. Each step opens a tutorial dialog; when its positive button is pressed,
 * it plays a decide sound, closes the dialog and, in the close callback, moves to the next Step
 * value, so steps run in the enum's declared order. The search, upgrade and delete steps each lift
 * the black-out from one main card and point the arrow at it, then black the card out again. The
 * finish step clears all black-outs, records the tutorial as finished, saves and calls the
 * registered onFinish action.
 */
using System;
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Scene;
using Project.UI;

namespace Project.App.Camp
{
    public sealed class CampTutorialController : MonoBehaviour
    {
        public enum Step
        {
            None,
            CampBasicInfomationDialog,
            CampSearchDialog,
            CampUpgradeDialog,
            CampDeleteDialog,
            Finish
        }
        /// <summary>
        /// The ordinals double as card indices for SetMainCardBlackOut, so their order must match
        /// the cards in the main view.
        /// </summary>
        public enum CampHighLightObject
        {
            SearchCard,
            UpgradeCard,
            DeleteCard
        }
        /// <summary>
        /// The ordinals index arrowRootList, which needs a root for each value in this order.
        /// </summary>
        public enum ArrowPos
        {
            SearchCard,
            UpgradeCard,
            DeleteCard
        }
        /// <summary>
        /// The ordinals index bgRootList.
        /// </summary>
        public enum BgPos
        {
            AllFront,
            MainViewBack
        }

        [SerializeField] private CampScene scene;
        [SerializeField] private Transform[] arrowRootList;
        [SerializeField] private Transform[] bgRootList;

        /// <summary>
        /// A single arrow is reused and re-parented for every step.
        /// </summary>
        private const int ArrowNumMax = 1;
        private GameObject[] arrowObjList = new GameObject[ArrowNumMax];
        public Step CurrentStep { get; private set; }
        private Action onFinish;
        private TutorialBgView bgView;
        /// <summary>
        /// True only between StartTutorial and the Finish step; None and Finish both count as not
        /// playing.
        /// </summary>
        public bool IsPlayingTutorial => CurrentStep is not (Step.None or Step.Finish);
        /// <summary>
        /// Reads the saved tutorial state from TutorialManager, separately from CurrentStep.
        /// </summary>
        public bool IsFinished => SingletonMonoBehaviour<TutorialManager>.I.IsFinished(TutorialManager.TutorialType.Camp);

        public void StartTutorial()
        {
            scene.HeaderView.Interactable = false;
            scene.Input.ChangeState(CampInputController.State.None);

            for (int i = 0; i < arrowObjList.Length; i++)
            {
                // Arrows are created hidden and are first shown in the search step.
                arrowObjList[i] = SingletonMonoBehaviour<TutorialManager>.I.InstantiateArrowObject(null);
                arrowObjList[i].SetActive(false);
            }

            bgView = SingletonMonoBehaviour<TutorialManager>.I.InstantiateBgView(null);
            ChangeStep(Step.CampBasicInfomationDialog);
        }

        
        /// <summary>
        /// Relies on Step values being consecutive; it is called from each dialog's close callback.
        /// </summary>
        public void NextStep() => ChangeStep(CurrentStep + 1);

        private void ChangeStep(Step step)
        {
            CurrentStep = step;
            switch (step)
            {
                case Step.CampBasicInfomationDialog: ProcCampBaseInfomationDialogStep(); break;
                case Step.CampSearchDialog: ProcCampSearchDialogStep(); break;
                case Step.CampUpgradeDialog: ProcCampUpgradeDialogStep(); break;
                case Step.CampDeleteDialog: ProcCampDeleteDialogStep(); break;
                case Step.Finish: ProcFinishStep(); break;
            }
        }

        private void ProcCampBaseInfomationDialogStep()
        {
            bgView.SetParent(bgRootList[(int)BgPos.AllFront]);
            bgView.Open();

            TutorialDialog dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialCampBasicInfomationDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                dialog.Close(() =>
                {
                    // Loops from 0 to DeleteCard inclusive, blacking out all three cards before
                    // the first one is highlighted.
                    for (int i = 0; i <= (int)CampHighLightObject.DeleteCard; i++)
                    {
                        scene.MainView.SetMainCardBlackOut(i, true);
                    }

                    scene.MainView.SetMoneyViewBlackOut(true);
                    NextStep();
                });
            });
        }

        private void ProcCampSearchDialogStep()
        {
            GameObject arrowObj = arrowObjList[0];
            Transform arrowRoot = arrowRootList[(int)ArrowPos.SearchCard];

            // Passing false keeps the arrow's local position, rotation and scale relative to the
            // new root.
            arrowObj.transform.SetParent(arrowRoot, false);
            arrowObj.SetActive(true);
            // From this step on, the overlay sits under the MainViewBack root instead of AllFront.
            bgView.SetParent(bgRootList[(int)BgPos.MainViewBack]);

            // Only the search card is lifted out of the black-out while its dialog is open.
            scene.MainView.SetMainCardBlackOut((int)CampHighLightObject.SearchCard, false);

            TutorialDialog dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialCampSearchDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                dialog.Close(() =>
                {
                    scene.MainView.SetMainCardBlackOut((int)CampHighLightObject.SearchCard, true);
                    NextStep();
                });
            });
        }

        private void ProcCampUpgradeDialogStep()
        {
            GameObject arrowObj = arrowObjList[0];
            Transform arrowRoot = arrowRootList[(int)ArrowPos.UpgradeCard];

            // The arrow is already active from the search step, so only its parent changes here.
            arrowObj.transform.SetParent(arrowRoot, false);

            scene.MainView.SetMainCardBlackOut((int)CampHighLightObject.UpgradeCard, false);

            TutorialDialog dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialCampupgradeDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                dialog.Close(() =>
                {
                    scene.MainView.SetMainCardBlackOut((int)CampHighLightObject.UpgradeCard, true);
                    NextStep();
                });
            });
        }

        private void ProcCampDeleteDialogStep()
        {
            GameObject arrowObj = arrowObjList[0];
            Transform arrowRoot = arrowRootList[(int)ArrowPos.DeleteCard];

            arrowObj.transform.SetParent(arrowRoot, false);

            scene.MainView.SetMainCardBlackOut((int)CampHighLightObject.DeleteCard, false);

            TutorialDialog dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialCampDeleteDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                dialog.Close(() =>
                {
                    // The arrow is hidden here because the delete step is the last one that uses
                    // it.
                    arrowObj.SetActive(false);

                    scene.MainView.SetMainCardBlackOut((int)CampHighLightObject.DeleteCard, true);
                    NextStep();
                });
            });
        }

        private void ProcFinishStep()
        {
            // The last card is the one of CampHighLightObject.DeleteCard.
            for(int i = 0; i <= (int)CampHighLightObject.DeleteCard; ++i)
            {
                scene.MainView.SetMainCardBlackOut(i, false);
            }
            scene.MainView.SetMoneyViewBlackOut(false);

            bgView.Close();

            // Finish is recorded before SaveTutorialData so the saved data includes it, and
            // onFinish runs last.
            SingletonMonoBehaviour<TutorialManager>.I.Finish(TutorialManager.TutorialType.Camp);
            SingletonMonoBehaviour<DataManager>.I.SaveTutorialData();
            onFinish?.Invoke();
        }

        public void OnFinish(Action action) => onFinish = action;
    }
}
