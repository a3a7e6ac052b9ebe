/*
 * Runs the punishment-screen tutorial as a linear state machine over Step. StartTutorial locks the
 * scene's views, creates three arrow markers, a background view and a sprite mask, then enters the
 * first step. Most steps place arrows, darken or reveal scene elements, and open a dialog whose
 * positive button closes it and calls NextStep. The two input steps hand control to the input
 * controller and never advance by themselves; during them CheckPunishmentItem and
 * CheckPunishmentParts report whether a choice matches the tutorial's item or part. The Finish
 * step restores input, marks the tutorial done and saves.
 */
using System.Collections;
using Framework;
using Project.Common;
using Project.Data;
using Project.UI;
using UnityEngine;

namespace Project.App.Punishment
{
    public sealed class PunishmentTutorialController : MonoBehaviour
    {
        /// <summary>
        /// Number of arrow objects created; arrowObjList is indexed 0 to 2, and (int)ArrowPos.Mark,
        /// which is 0, picks the main arrow.
        /// </summary>
        private const int ArrowNumMax = 3;

        [SerializeField]
        private Scene.PunishmentScene scene = default;

        /// <summary>
        /// Parents for the arrows, indexed by ArrowPos, so the array must cover every ArrowPos
        /// value used, up to Cursor_Child.
        /// </summary>
        [SerializeField]
        private Transform[] arrowRootList = default;

        /// <summary>
        /// Indexed by BgPos: AllFront places the background over everything, HandCardBack places it
        /// behind the hand cards.
        /// </summary>
        [SerializeField]
        private Transform[] bgRootList = default;

        /// <summary>
        /// Indexed by MaskPos, giving where the sprite mask is placed.
        /// </summary>
        [SerializeField]
        private Transform[] maskRootList = default;

        /// <summary>
        /// World position the cursor is driven to during the CursorlMove step.
        /// </summary>
        [SerializeField]
        private Transform cursorAutoMoveTarget = default;

        /// <summary>
        /// Filled by StartTutorial; every step assumes it has already run.
        /// </summary>
        private GameObject[] arrowObjList = new GameObject[ArrowNumMax];

        private TutorialBgView bgView = default;

        private TutorialSpriteMaskView maskView = default;

        public Step CurrentStep { get; private set; } = Step.None;
        /// <summary>
        /// False before StartTutorial (None) and again once Finish is entered.
        /// </summary>
        public bool IsPlayingTutorial => CurrentStep != Step.None && CurrentStep != Step.Finish;
        /// <summary>
        /// Read from TutorialManager, so it reflects recorded completion rather than CurrentStep.
        /// </summary>
        public bool IsFinished => SingletonMonoBehaviour<TutorialManager>.I.IsFinished(TutorialManager.TutorialType.Punishment);

        /// <summary>
        /// Indexes arrowRootList; only Mark's value, 0, is also used to index arrowObjList.
        /// </summary>
        public enum ArrowPos
        {
            Mark,
            HandCard,
            UseCard,
            BodyParts,
            MarkAppear,
            Gauge,
            Heart,
            Turn,
            FreeTouch,
            Cursor,
            Cursor_Child,
        }

        public enum BgPos
        {
            AllFront,
            HandCardBack,
        }

        public enum MaskPos
        {
            BodyParts,
            Mark,
        }

        /// <summary>
        /// NextStep adds one to the current value, so this declaration order is the tutorial order;
        /// inserting, removing or reordering members changes the flow.
        /// </summary>
        public enum Step
        {
            None,
            TutorialStartDialog,

            CrestDialog,
            PunishmentCardDialog,
            PunishmentCardSelectDialog,
            PunishmentCardSelectInput,
            PartsDialog,

            CursorlMove,
            GaugeAddValueDialog,

            PunishmentCardUseDialog,
            PunishmentCardUseInput,

            CrestShowDialog,

            PunishmentGaugeDialog,
            StatusDialog,
            LikeDialog,
            RemainTurnDialog,

            ResultDialog,
            TutorialFinishBeforeDialog,

            FreeTouchDialog,

            TutorialFinishDialog,

            Finish,
        }

        /// <summary>
        /// LateUpdate runs after Update and after coroutines resumed by yield return null, so the
        /// cursor root follows the position the CursorlMove coroutine set in that frame; tracking
        /// continues through GaugeAddValueDialog.
        /// </summary>
        private void LateUpdate()
        {
            switch (CurrentStep)
            {
                case Step.CursorlMove:
                case Step.GaugeAddValueDialog:
                {
                    UpdateCursorArrow();
                    break;
                }
            }
        }

        public void StartTutorial()
        {
            // Both views stay locked for the whole tutorial and are unlocked only in
            // ProcFinishStep.
            scene.MainView.Interactable = false;
            scene.HandCardView.Interactable = false;

            for (var i = 0; i < arrowObjList.Length; i++)
            {
                // All three arrows are created hidden and unparented; each step reparents and
                // shows the ones it needs.
                arrowObjList[i] = SingletonMonoBehaviour<TutorialManager>.I.InstantiateArrowObject(null);
                arrowObjList[i].SetActive(false);
            }

            bgView = SingletonMonoBehaviour<TutorialManager>.I.InstantiateBgView(null);

            // The mask stays hidden until ProcPunishmentCardUseDialogStep and
            // ProcCrestShowDialogStep show it; ProcPunishmentGaugeDialogStep hides it again.
            maskView = SingletonMonoBehaviour<TutorialManager>.I.InstantiateMaskView();
            maskView.SetActive(false);

            ChangeStep(Step.TutorialStartDialog);
        }

        public void NextStep()
        {
            // Relies on Step order; from Finish, adding one leaves the defined range and
            // ChangeStep takes the default branch.
            ChangeStep(CurrentStep + 1);
        }

        public bool CheckPunishmentItem(int id)
        {
            // True only during PunishmentCardSelectInput and only when id equals the tutorial's
            // master item ID; any other step or id gives false.
            if (CurrentStep == Step.PunishmentCardSelectInput && SingletonMonoBehaviour<DataManager>.I.MasterTutorial.PunishmentItemID == id)
            {
                return true;
            }

            return false;
        }

        public bool CheckPunishmentParts(PunishmentReactionScriptData.Parts parts)
        {
            // The same gate for body parts, active only during PunishmentCardUseInput.
            if (CurrentStep == Step.PunishmentCardUseInput && SingletonMonoBehaviour<DataManager>.I.MasterTutorial.PunishmentParts == parts)
            {
                return true;
            }

            return false;
        }

        private void ChangeStep(Step step)
        {
            // CurrentStep is set before the handler runs, so LateUpdate and the Check methods
            // already see the new step, including the input steps that open no dialog.
            CurrentStep = step;

            switch (step)
            {
                case Step.TutorialStartDialog:
                {
                    ProcTutorialStartDialogStep();
                    break;
                }
                case Step.CrestDialog:
                {
                    ProcCrestDialogStep();
                    break;
                }
                case Step.PunishmentCardDialog:
                {
                    ProcPunishmentCardDialogStep();
                    break;
                }
                case Step.PunishmentCardSelectDialog:
                {
                    ProcPunishmentCardSelectDialogStep();
                    break;
                }
                case Step.PunishmentCardSelectInput:
                {
                    ProcPunishmentCardSelectInputStep();
                    break;
                }
                case Step.PartsDialog:
                {
                    ProcPartsDialogStep();
                    break;
                }
                case Step.CursorlMove:
                {
                    // A coroutine because the cursor moves over several frames; it calls NextStep
                    // itself when done.
                    StartCoroutine(ProcMoveCursorStep());
                    break;
                }
                case Step.GaugeAddValueDialog:
                {
                    ProcGaugeAddValueDialogStep();
                    break;
                }
                case Step.PunishmentCardUseDialog:
                {
                    ProcPunishmentCardUseDialogStep();
                    break;
                }
                case Step.PunishmentCardUseInput:
                {
                    ProcPunishmentCardUseInputStep();
                    break;
                }
                case Step.CrestShowDialog:
                {
                    ProcCrestShowDialogStep();
                    break;
                }
                case Step.PunishmentGaugeDialog:
                {
                    ProcPunishmentGaugeDialogStep();
                    break;
                }
                case Step.StatusDialog:
                {
                    ProcStatusDialogStep();
                    break;
                }
                case Step.LikeDialog:
                {
                    ProcLikeDialogStep();
                    break;
                }
                case Step.RemainTurnDialog:
                {
                    ProcRemainTurnDialogStep();
                    break;
                }
                case Step.ResultDialog:
                {
                    ProcResultDialogStep();
                    break;
                }
                case Step.TutorialFinishBeforeDialog:
                {
                    ProcTutorialFinishBeforeDialogStep();
                    break;
                }
                case Step.FreeTouchDialog:
                {
                    ProcFreeTouchDialogStep();
                    break;
                }
                case Step.TutorialFinishDialog:
                {
                    ProcTutorialFinishDialogStep();
                    break;
                }
                case Step.Finish:
                {
                    ProcFinishStep();
                    break;
                }
                // None has no handler, and neither does any value outside the enum.
                default:
                {
                    break;
                }
            }
        }

        private void ProcTutorialStartDialogStep()
        {
            // Puts the shared background in front of everything before opening it.
            bgView.SetParent(bgRootList[(int)BgPos.AllFront]);
            bgView.Open();

            // Every dialog step has this shape: play the decide sound on positive, then call
            // NextStep from the close callback, so the next dialog opens only after this one has
            // closed.
            var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialPunishmentStartDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                dialog.Close(() => NextStep());
            });
        }

        private void ProcCrestDialogStep()
        {
            bgView.Hide();

            // With worldPositionStays false the arrow keeps its local position under the new root
            // instead of its world position.
            arrowObjList[(int)ArrowPos.Mark].transform.SetParent(arrowRootList[(int)ArrowPos.Mark], false);
            arrowObjList[(int)ArrowPos.Mark].SetActive(true);

            // Darkens every scene element at once; later steps undo these one by one to spotlight
            // what they describe, and ProcResultDialogStep clears them together except the still's
            // background.
            scene.HandCardView.BlackOutFreeTouch(true);
            scene.HandCardView.BlackOutSkipButton(true);
            scene.MainView.BlackOutMenuButton(true);
            scene.StatusView.BlackOutTurn(true);
            scene.StatusView.BlackOutGauge(true);
            scene.HandCardView.BlackOutCard(true);
            scene.PunishmentStill.BlackOutBg(true);

            var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialPunishmentCrestDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                // The arrow is hidden as the dialog closes; the next step decides whether to show
                // it again.
                arrowObjList[(int)ArrowPos.Mark].SetActive(false);

                dialog.Close(() => NextStep());
            });
        }

        private void ProcPunishmentCardDialogStep()
        {
            // Moves the background behind the hand cards so the cards appear above it.
            bgView.SetParent(bgRootList[(int)BgPos.HandCardBack]);

            arrowObjList[(int)ArrowPos.Mark].transform.SetParent(arrowRootList[(int)ArrowPos.HandCard], false);
            arrowObjList[(int)ArrowPos.Mark].SetActive(true);

            scene.HandCardView.BlackOutCard(false);
            scene.PunishmentStill.BlackOutBg(false);

            bgView.Show();

            var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialPunishmentCardDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                arrowObjList[(int)ArrowPos.Mark].SetActive(false);

                dialog.Close(() => NextStep());
            });
        }

        private void ProcPunishmentCardSelectDialogStep()
        {
            arrowObjList[(int)ArrowPos.Mark].transform.SetParent(arrowRootList[(int)ArrowPos.UseCard], false);
            arrowObjList[(int)ArrowPos.Mark].SetActive(true);

            // SelectCard is dereferenced, so a card must be selected in the hand-card view by this
            // step.
            var card = scene.HandCardView.SelectCard;
            // Keeps the arrow's height from the UseCard root but moves it horizontally over the
            // selected card.
            var pos = arrowObjList[(int)ArrowPos.Mark].transform.position;
            pos.x = card.transform.position.x;
            arrowObjList[(int)ArrowPos.Mark].transform.position = pos;

            // All cards are darkened first and the tutorial item's card is then undarkened; in the
            // other order the global call would darken it again.
            scene.HandCardView.BlackOutCard(true);
            scene.HandCardView.BlackOutCard(SingletonMonoBehaviour<DataManager>.I.MasterTutorial.PunishmentItemID, false);

            var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialPunishmentCardSelectDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                dialog.Close(() => NextStep());
            });
        }

        private void ProcPunishmentCardSelectInputStep()
        {
            // Only the tutorial item's card becomes interactable; the step then waits, since
            // nothing here calls NextStep.
            scene.HandCardView.InteractableCard(SingletonMonoBehaviour<DataManager>.I.MasterTutorial.PunishmentItemID, true);
            scene.Input.ChangeState(PunishmentInputController.State.TutorialCardSelect);
        }

        private void ProcPartsDialogStep()
        {
            arrowObjList[(int)ArrowPos.Mark].SetActive(false);

            // With the card chosen, the background is hidden and the cards and the still's
            // background are darkened again.
            bgView.Hide();

            scene.HandCardView.BlackOutCard(true);

            scene.PunishmentStill.BlackOutBg(true);

            var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialPunishmentPartsDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                dialog.Close(() => NextStep());
            });
        }

        private IEnumerator ProcMoveCursorStep()
        {
            // Arrow 0 points at the gauge while arrow 1 goes under the Cursor_Child root;
            // LateUpdate moves the Cursor root to the cursor during this step and the next.
            arrowObjList[(int)ArrowPos.Mark].transform.SetParent(arrowRootList[(int)ArrowPos.Gauge], false);
            arrowObjList[(int)ArrowPos.Mark].SetActive(true);

            arrowObjList[1].transform.SetParent(arrowRootList[(int)ArrowPos.Cursor_Child], false);
            arrowObjList[1].SetActive(true);

            scene.StatusView.BlackOutGauge(false);

            maskView.SetActive(false);

            // 自動でカーソルを移動させる
            var startPos = scene.CardUseView.CursorObj.transform.position;
            var endPos = cursorAutoMoveTarget.position;

            var elapsed = 0.0f;
            var duration = 1.0f;

            // Linear over one second: after 0.25 seconds the cursor is a quarter of the way. Lerp
            // clamps the fraction, so the last frame already reaches endPos, and the set below
            // repeats it.
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                var nextPos = Vector3.Lerp(startPos, endPos, elapsed / duration);
                scene.CardUseView.SetCursorWorldPos(nextPos);

                yield return null;
            }

            scene.CardUseView.SetCursorWorldPos(endPos);

            // Holds half a second at the target before advancing to GaugeAddValueDialog.
            yield return new WaitForSeconds(0.5f);

            NextStep();
        }

        private void ProcGaugeAddValueDialogStep()
        {
            arrowObjList[(int)ArrowPos.Mark].transform.SetParent(arrowRootList[(int)ArrowPos.Gauge], false);
            // SetParent with worldPositionStays false keeps the old local position, so zeroing
            // removes any offset carried over, such as the horizontal shift made over the selected
            // card.
            arrowObjList[(int)ArrowPos.Mark].transform.localPosition = Vector3.zero;
            arrowObjList[(int)ArrowPos.Mark].SetActive(true);

            bgView.Hide();

            scene.HandCardView.BlackOutCard(true);

            scene.PunishmentStill.BlackOutBg(true);

            scene.StatusView.BlackOutGauge(false);

            var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialPunishmentGaugeAddValueDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                // Hides the cursor arrow from the previous step; arrow 0 stays visible and is
                // moved by the next step.
                arrowObjList[1].SetActive(false);

                dialog.Close(() => NextStep());
            });
        }

        private void ProcPunishmentCardUseDialogStep()
        {
            arrowObjList[(int)ArrowPos.Mark].transform.SetParent(arrowRootList[(int)ArrowPos.BodyParts], false);
            // The same local-position reset as in ProcGaugeAddValueDialogStep.
            arrowObjList[(int)ArrowPos.Mark].transform.localPosition = Vector3.zero;
            arrowObjList[(int)ArrowPos.Mark].SetActive(true);

            scene.PunishmentStill.BlackOutBg(false);

            maskView.SetActive(true);
            // Moves the mask onto the body-parts root after enabling it.
            maskView.SetMaskTransform(maskRootList[(int)MaskPos.BodyParts]);

            var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialPunishmentCardUseDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                dialog.Close(() => NextStep());
            });
        }

        private void ProcPunishmentCardUseInputStep()
        {
            // Switches input to the tutorial card-use state; nothing here advances the step.
            scene.Input.ChangeState(PunishmentInputController.State.TutorialCardUse);
        }

        private void ProcCrestShowDialogStep()
        {
            arrowObjList[(int)ArrowPos.Mark].transform.SetParent(arrowRootList[(int)ArrowPos.MarkAppear], false);
            arrowObjList[(int)ArrowPos.Mark].SetActive(true);

            maskView.SetActive(true);
            // The mask moves from the body parts to the mark root for this step.
            maskView.SetMaskTransform(maskRootList[(int)MaskPos.Mark]);

            var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialPunishmentCrestShowDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                arrowObjList[(int)ArrowPos.Mark].SetActive(false);

                dialog.Close(() => NextStep());
            });
        }

        private void ProcPunishmentGaugeDialogStep()
        {
            arrowObjList[(int)ArrowPos.Mark].transform.SetParent(arrowRootList[(int)ArrowPos.Gauge], false);
            arrowObjList[(int)ArrowPos.Mark].SetActive(true);

            bgView.Show();

            scene.StatusView.BlackOutGauge(false);

            maskView.SetActive(false);

            var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialPunishmentGaugeDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                arrowObjList[(int)ArrowPos.Mark].SetActive(false);
                arrowObjList[1].SetActive(false);

                dialog.Close(() => NextStep());
            });
        }

        private void ProcStatusDialogStep()
        {
            arrowObjList[(int)ArrowPos.Mark].transform.SetParent(arrowRootList[(int)ArrowPos.Heart], false);
            arrowObjList[(int)ArrowPos.Mark].SetActive(true);

            var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialPunishmentStatusDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                arrowObjList[(int)ArrowPos.Mark].SetActive(false);

                dialog.Close(() => NextStep());
            });
        }

        private void ProcLikeDialogStep()
        {
            arrowObjList[(int)ArrowPos.Mark].transform.SetParent(arrowRootList[(int)ArrowPos.Heart], false);
            arrowObjList[(int)ArrowPos.Mark].SetActive(true);

            // This step uses all three arrows at once: heart, hand cards and body parts.
            arrowObjList[1].transform.SetParent(arrowRootList[(int)ArrowPos.HandCard], false);
            arrowObjList[1].SetActive(true);

            arrowObjList[2].transform.SetParent(arrowRootList[(int)ArrowPos.BodyParts], false);
            arrowObjList[2].SetActive(true);

            bgView.Hide();

            scene.HandCardView.BlackOutCard(false);

            scene.PunishmentStill.BlackOutBg(true);

            var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialPunishmentLikeDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                arrowObjList[(int)ArrowPos.Mark].SetActive(false);
                arrowObjList[1].SetActive(false);
                arrowObjList[2].SetActive(false);

                dialog.Close(() => NextStep());
            });
        }

        private void ProcRemainTurnDialogStep()
        {
            arrowObjList[(int)ArrowPos.Mark].transform.SetParent(arrowRootList[(int)ArrowPos.Turn], false);
            arrowObjList[(int)ArrowPos.Mark].SetActive(true);

            // The background shows again, and among the status elements only the turn display is
            // left undarkened.
            bgView.Show();

            scene.HandCardView.BlackOutCard(true);

            scene.StatusView.BlackOutGauge(true);
            scene.StatusView.BlackOutTurn(false);

            scene.PunishmentStill.BlackOutBg(false);

            var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialPunishmentRemainTurnDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                arrowObjList[(int)ArrowPos.Mark].SetActive(false);

                dialog.Close(() => NextStep());
            });
        }

        private void ProcResultDialogStep()
        {
            // Brings the background back in front of everything and clears the darkening set up in
            // ProcCrestDialogStep.
            bgView.SetParent(bgRootList[(int)BgPos.AllFront]);

            scene.HandCardView.BlackOutFreeTouch(false);
            scene.HandCardView.BlackOutSkipButton(false);
            scene.MainView.BlackOutMenuButton(false);
            scene.StatusView.BlackOutTurn(false);
            scene.StatusView.BlackOutGauge(false);
            scene.HandCardView.BlackOutCard(false);

            var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialPunishmentResultDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                dialog.Close(() => NextStep());
            });
        }

        private void ProcTutorialFinishBeforeDialogStep()
        {
            var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialPunishmentFinishBeforeDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                dialog.Close(() => NextStep());
            });
        }

        private void ProcFreeTouchDialogStep()
        {
            arrowObjList[(int)ArrowPos.Mark].transform.SetParent(arrowRootList[(int)ArrowPos.FreeTouch], false);
            arrowObjList[(int)ArrowPos.Mark].SetActive(true);

            // The background goes back behind the hand cards, and of the darkened elements only
            // free touch is revealed.
            bgView.SetParent(bgRootList[(int)BgPos.HandCardBack]);

            scene.HandCardView.BlackOutFreeTouch(false);
            scene.HandCardView.BlackOutSkipButton(true);
            scene.MainView.BlackOutMenuButton(true);
            scene.StatusView.BlackOutTurn(true);
            scene.StatusView.BlackOutGauge(true);
            scene.HandCardView.BlackOutCard(true);

            var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialPunishmentFreeTouchDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                arrowObjList[(int)ArrowPos.Mark].SetActive(false);

                dialog.Close(() => NextStep());
            });
        }

        private void ProcTutorialFinishDialogStep()
        {
            // Undoes the darkening set in ProcFreeTouchDialogStep.
            bgView.SetParent(bgRootList[(int)BgPos.AllFront]);

            scene.HandCardView.BlackOutFreeTouch(false);
            scene.HandCardView.BlackOutSkipButton(false);
            scene.MainView.BlackOutMenuButton(false);
            scene.StatusView.BlackOutTurn(false);
            scene.StatusView.BlackOutGauge(false);
            scene.HandCardView.BlackOutCard(false);

            var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialPunishmentFinishDialog();
            dialog.OnPositive(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                dialog.Close(() => NextStep());
            });
        }

        private void ProcFinishStep()
        {
            // Cleanup waits until the background view has closed: only then is it destroyed, the
            // views unlocked and input returned to normal card selection.
            bgView.Close(() =>
            {
                Destroy(bgView.gameObject);

                scene.MainView.Interactable = true;
                scene.HandCardView.Interactable = true;
                scene.Input.ChangeState(PunishmentInputController.State.CardSelect);

                // Completion is recorded in TutorialManager, which IsFinished reads, and then
                // saved.
                SingletonMonoBehaviour<TutorialManager>.I.Finish(TutorialManager.TutorialType.Punishment);
                SingletonMonoBehaviour<DataManager>.I.SaveTutorialData();
            });
        }

        private void UpdateCursorArrow()
        {
            // Moves the Cursor root, not an arrow, so whatever is parented under it follows the
            // cursor.
            arrowRootList[(int)ArrowPos.Cursor].transform.position = scene.CardUseView.CursorObj.transform.position;
        }
    }
}
