/*
 * Runs the action-select tutorial as a linear chain of steps. StartTutorial disables header and
 * card input, creates one arrow and one background overlay, and enters the first dialog step. Each
 * dialog step re-parents the arrow or background, toggles blackout overlays on the scene views and
 * opens a dialog. That dialog's positive button plays a decide sound and calls NextStep once the
 * dialog has closed. NextStep adds one to the enum, so the Step declaration order is the tutorial
 * order. CardSelect opens no dialog: it enables only the configured card and puts the input
 * controller into its tutorial mode. Finish removes the overlays and the arrow.
 */
using UnityEngine;
using UnityEngine.U2D;
using Project.UI;
using Project.App.ActionSelect;
using Project.App.Common;
using Project.Db;
using Project.Common;
using Framework;
using Project.Scene;

namespace Project.App.ActionSelect
{
    public sealed class ActionSelectTutorialController : MonoBehaviour
    {
        /// <summary>
        /// NextStep increments this value, so inserting, removing or reordering members changes the
        /// tutorial flow. StartTutorial begins at TutorialStartDialog, skipping None.
        /// </summary>
        public enum Step
        {
            None,
            TutorialStartDialog,
            PhaseDialog,
            HandCardDialog,
            StrategyCardDialog,
            StrategySelectDialog,
            StrategyCardListDialog,
            ProfileDialog,
            PrincessLevelDialog,
            BattleDeckDialog,
            TutorialFinishDialog,
            CardSelect,
            Finish,
        }

        /// <summary>
        /// Each value indexes arrowRootList, so the inspector array must hold its roots in this
        /// order and have at least six entries.
        /// </summary>
        public enum ArrowPos
        {
            Phase,
            HandCard,
            Deck,
            Profile,
            Level,
            BattleDeck,
        }

        /// <summary>
        /// Each value indexes bgRootList, which needs its three roots in this order.
        /// </summary>
        public enum BgPos
        {
            AllFront,
            CardViewBack,
            HeaderViewBack,
        }

        [SerializeField] private ActionSelectScene scene;
        [SerializeField] private SpriteAtlas strategyCardAtlas;
        [SerializeField] private Transform[] arrowRootList;
        [SerializeField] private Transform[] bgRootList;

        public Step CurrentStep { get; private set; }

        /// <summary>
        /// True from StartTutorial until the step reaches Finish.
        /// </summary>
        public bool IsPlayingTutorial {
            get { return CurrentStep != Step.None && CurrentStep != Step.Finish; }
        }

        /// <summary>
        /// Created once by StartTutorial and re-parented by each step. StartTutorial must run
        /// before any step, since every step uses these.
        /// </summary>
        private GameObject arrowObj;
        private TutorialBgView bgView;

        public bool IsActivateTutorial(int charaId, int chapterId)
        {
            return TutorialManager.I.CheckActivateActionSelectTutorial(charaId, chapterId);
        }

        /// <summary>
        /// Header and card input are disabled before the first dialog opens. Only
        /// ProcCardSelectStep later re-enables one card.
        /// </summary>
        public void StartTutorial()
        {
            scene.HeaderView.Interactable = false;
            scene.CardView.InteractableDeckButton(false);
            scene.CardView.InteractableCard(false);
            arrowObj = TutorialManager.I.InstantiateArrowObject(null);
            arrowObj.SetActive(false);
            bgView = TutorialManager.I.InstantiateBgView(null);
            ChangeStep(Step.TutorialStartDialog);
        }

        /// <summary>
        /// For example, from PhaseDialog, whose value is 2, this moves to HandCardDialog, whose
        /// value is 3.
        /// </summary>
        public void NextStep()
        {
            ChangeStep(CurrentStep + 1);
        }

        /// <summary>
        /// CurrentStep is assigned before dispatch, so the step methods and anything reading
        /// CurrentStep see the new step.
        /// </summary>
        private void ChangeStep(Step step)
        {
            CurrentStep = step;
            switch (step)
            {
                case Step.CardSelect:
                    ProcCardSelectStep();
                    break;
                case Step.Finish:
                    ProcFinishStep();
                    break;
                case Step.TutorialStartDialog:
                    ProcTutorialStartDialogStep();
                    break;
                case Step.PhaseDialog:
                    ProcPhaseDialogStep();
                    break;
                case Step.HandCardDialog:
                    ProcHandCardDialogStep();
                    break;
                case Step.StrategyCardDialog:
                    ProcStrategyCardDialogStep();
                    break;
                case Step.StrategySelectDialog:
                    ProcStrategySelectDialogStep();
                    break;
                case Step.StrategyCardListDialog:
                    ProcStrategyCardListDialogStep();
                    break;
                case Step.ProfileDialog:
                    ProcProfileDialogStep();
                    break;
                case Step.PrincessLevelDialog:
                    ProcPrincessLevelDialogStep();
                    break;
                case Step.BattleDeckDialog:
                    ProcBattleDeckDialogStep();
                    break;
                case Step.TutorialFinishDialog:
                    ProcTutorialFinishDialogStep();
                    break;
            }
        }

        /// <summary>
        /// Opens the background in front of everything. Later steps only re-parent it, Show or Hide
        /// it, and Finish closes it.
        /// </summary>
        private void ProcTutorialStartDialogStep()
        {
            bgView.SetParent(bgRootList[(int)BgPos.AllFront]);
            bgView.Open();
            var dialog = DialogManager.I.InstantiateTutorialActionSelectStartDialog();
            dialog.OnPositive(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                // NextStep runs in the close callback, so the next dialog only appears after this
                // one has finished closing.
                dialog.Close(() => NextStep());
            });
        }

        /// <summary>
        /// Hides the background and blacks out the header, title, money, card and map views. On
        /// confirm only the card, map and title blackouts are cleared; the header and money stay
        /// dark into the next step.
        /// </summary>
        private void ProcPhaseDialogStep()
        {
            bgView.Hide();
            arrowObj.transform.SetParent(arrowRootList[(int)ArrowPos.Phase], false);
            arrowObj.SetActive(true);

            scene.HeaderView.SetActiveAllBlackOutObject(true);
            scene.TitleView.SetActiveBlackOutObject(true);
            scene.MoneyView.SetActiveBlackOut(true);
            scene.CardView.SetActiveCardViewBlackOutObject(true);
            scene.MapView.SetActiveMapBlackOut(true);

            var dialog = DialogManager.I.InstantiateTutorialActionSelectPhaseDialog();
            dialog.OnPositive(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                // The arrow is hidden as soon as the player confirms, before the close animation.
                arrowObj.SetActive(false);
                dialog.Close(() =>
                {
                    scene.CardView.SetActiveCardViewBlackOutObject(false);
                    scene.MapView.SetActiveMapBlackOut(false);
                    scene.TitleView.SetActiveBlackOutObject(false);
                    NextStep();
                });
            });
        }

        /// <summary>
        /// Puts the background behind the card view and darkens the deck button. The arrow is not
        /// hidden on confirm, so it stays at the hand-card root into the next step. Closing clears
        /// the header, title, money and deck-button blackouts.
        /// </summary>
        private void ProcHandCardDialogStep()
        {
            bgView.SetParent(bgRootList[(int)BgPos.CardViewBack]);
            bgView.Show();
            scene.CardView.SetActiveDeckButtonBlackOutObject(true);
            arrowObj.transform.SetParent(arrowRootList[(int)ArrowPos.HandCard], false);
            arrowObj.SetActive(true);

            var dialog = DialogManager.I.InstantiateTutorialActionSelectHandCardDialog();
            dialog.OnPositive(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                dialog.Close(() =>
                {
                    scene.HeaderView.SetActiveAllBlackOutObject(false);
                    scene.TitleView.SetActiveBlackOutObject(false);
                    scene.MoneyView.SetActiveBlackOut(false);
                    scene.CardView.SetActiveDeckButtonBlackOutObject(false);
                    NextStep();
                });
            });
        }

        /// <summary>
        /// Moves the background in front without calling Show; it is still shown from the previous
        /// step. The dialog receives the card atlas and the chapter's opponent character ID.
        /// </summary>
        private void ProcStrategyCardDialogStep()
        {
            bgView.SetParent(bgRootList[(int)BgPos.AllFront]);
            
            var dialog = DialogManager.I.InstantiateTutorialActionSelectStrategyCardDialog(strategyCardAtlas, scene.ChapterData.OpponentCharacterID);
            dialog.OnPositive(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                dialog.Close(() => NextStep());
            });
        }

        /// <summary>
        /// Darkens the header, money and deck button again. On confirm only the deck-button
        /// blackout is cleared, so header and money stay dark.
        /// </summary>
        private void ProcStrategySelectDialogStep()
        {
            bgView.SetParent(bgRootList[(int)BgPos.CardViewBack]);
            bgView.Show();
            
            scene.HeaderView.SetActiveAllBlackOutObject(true);
            scene.MoneyView.SetActiveBlackOut(true);
            scene.CardView.SetActiveDeckButtonBlackOutObject(true);

            var dialog = DialogManager.I.InstantiateTutorialActionSelectStrategySelectDialog();
            dialog.OnPositive(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                arrowObj.SetActive(false);
                dialog.Close(() =>
                {
                    scene.CardView.SetActiveDeckButtonBlackOutObject(false);
                    NextStep();
                });
            });
        }

        /// <summary>
        /// Points the arrow at the deck. Closing clears the money blackout while the header stays
        /// fully dark.
        /// </summary>
        private void ProcStrategyCardListDialogStep()
        {
            arrowObj.transform.SetParent(arrowRootList[(int)ArrowPos.Deck], false);
            arrowObj.SetActive(true);

            var dialog = DialogManager.I.InstantiateTutorialActionSelectStrategyCardListDialog();
            dialog.OnPositive(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                arrowObj.SetActive(false);
                dialog.Close(() =>
                {
                    scene.MoneyView.SetActiveBlackOut(false);
                    NextStep();
                });
            });
        }

        /// <summary>
        /// The background goes behind the header, and only the profile button's blackout is lifted
        /// out of the darkened header.
        /// </summary>
        private void ProcProfileDialogStep()
        {
            bgView.SetParent(bgRootList[(int)BgPos.HeaderViewBack]);
            scene.HeaderView.SetActiveProfileButtonBlackOutObject(false);
            arrowObj.transform.SetParent(arrowRootList[(int)ArrowPos.Profile], false);
            arrowObj.SetActive(true);

            var dialog = DialogManager.I.InstantiateTutorialActionSelectProfileDialog();
            dialog.OnPositive(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                arrowObj.SetActive(false);
                dialog.Close(() => NextStep());
            });
        }

        /// <summary>
        /// Keeps the header overlays from the profile step and only moves the arrow to the level
        /// root.
        /// </summary>
        private void ProcPrincessLevelDialogStep()
        {
            arrowObj.transform.SetParent(arrowRootList[(int)ArrowPos.Level], false);
            arrowObj.SetActive(true);
            
            var dialog = DialogManager.I.InstantiateTutorialActionPrincessLevelDialog();
            dialog.OnPositive(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                arrowObj.SetActive(false);
                dialog.Close(() => NextStep());
            });
        }

        /// <summary>
        /// Darkens the profile button again and lifts the deck button's blackout, so only that
        /// header button is uncovered.
        /// </summary>
        private void ProcBattleDeckDialogStep()
        {
            scene.HeaderView.SetActiveProfileButtonBlackOutObject(true);
            scene.HeaderView.SetActiveDeckButtonBlackOutObject(false);
            arrowObj.transform.SetParent(arrowRootList[(int)ArrowPos.BattleDeck], false);
            arrowObj.SetActive(true);

            var dialog = DialogManager.I.InstantiateTutorialActionSelectBattleDeckDialog();
            dialog.OnPositive(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                arrowObj.SetActive(false);
                dialog.Close(() => NextStep());
            });
        }

        /// <summary>
        /// Returns the background behind the card view and darkens header and money again. The
        /// arrow is not hidden on confirm, so it keeps pointing at the hand cards through
        /// CardSelect until Finish hides it.
        /// </summary>
        private void ProcTutorialFinishDialogStep()
        {
            bgView.SetParent(bgRootList[(int)BgPos.CardViewBack]);
            
            scene.HeaderView.SetActiveAllBlackOutObject(true);
            scene.MoneyView.SetActiveBlackOut(true);
            arrowObj.transform.SetParent(arrowRootList[(int)ArrowPos.HandCard], false);
            arrowObj.SetActive(true);

            var dialog = DialogManager.I.InstantiateTutorialActionSelectFinishDialog();
            dialog.OnPositive(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                dialog.Close(() => NextStep());
            });
        }

        /// <summary>
        /// Only the card at the index from the tutorial master data becomes selectable. The input
        /// state lets only Enter act. This step does not call NextStep itself.
        /// </summary>
        private void ProcCardSelectStep()
        {
            scene.CardView.InteractableCard(DataManager.I.MasterTutorial.SelectStrategyCardIdx, true);
            scene.Input.ChangeState(ActionSelectInputController.State.TutorialCharacterSelectBefore);
        }

        /// <summary>
        /// Closes the background and clears all five blackout groups turned on by earlier steps,
        /// then hides the arrow.
        /// </summary>
        private void ProcFinishStep()
        {
            bgView.Close();
            scene.HeaderView.SetActiveAllBlackOutObject(false);
            scene.TitleView.SetActiveBlackOutObject(false);
            scene.MoneyView.SetActiveBlackOut(false);
            scene.CardView.SetActiveCardViewBlackOutObject(false);
            scene.MapView.SetActiveMapBlackOut(false);
            arrowObj.SetActive(false);
        }
    }
}
