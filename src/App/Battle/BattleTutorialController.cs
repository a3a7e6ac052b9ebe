/*
 * Runs the battle tutorial as a linear state machine over the Step enum. StartTutorial creates the
 * shared arrow objects, the background view and the sprite mask, and ChangeStep sends each step to
 * its Proc method. Dialog steps open a dialog whose positive button plays a sound, closes the
 * dialog and calls NextStep from the close callback, so a step only begins once the previous
 * dialog has finished closing. Input steps switch scene.Input into a tutorial state and wait for
 * NextStep to be called from outside, and the Check methods let other code ask whether a summon or
 * override matches the tutorial unit IDs. Along the way, steps change scene view blackouts,
 * arrows, mask, background and Time.timeScale, and LateUpdate keeps arrows on moving cards during
 * the summon and override steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Framework;
using Project.Common;
using Project.UI;
using Project.Db;
using Project.Scene;

namespace Project.App.Battle
{
    /// <summary>
    /// バトルチュートリアル制御クラス
    /// </summary>
    public sealed class BattleTutorialController : MonoBehaviour
    {
        // 矢印みためは段階が進むと表示・非表示を切り替えるだけ
        // 最初から最大数必要

        public enum Step
        {
            /// <summary>
            /// Steps run in declaration order because NextStep adds one to CurrentStep, so
            /// inserting or reordering a member changes the sequence. None is the state before
            /// StartTutorial, and Finish is terminal because ProcFinishStep never advances.
            /// </summary>
            None,
            TutorialStartDialog,
            WinConditionDialog,
            LoseConditionDialog,
            HandCardDialog,
            ManaDialog,
            SummonDialog,
            BowUnitSummonDialog,
            BowUnitSummonInput,
            BowUnitSummonSuccessDialog,
            SummonEnemyUnit,
            UnitTypeDialog,
            UnitTypeAffinityDialog,
            OverrideDialog,
            OverrideDescriptDialog,
            SpearUnitSummonDialog,
            /// <summary>
            /// Declared before SpearUnitSummonInput, so after SpearUnitSummonDialog the override
            /// input state is entered first and the second summon input only after the next
            /// NextStep call.
            /// </summary>
            OverrideInput,
            SpearUnitSummonInput,
            SpearUnitSummonSuccessDialog,
            ChargeSkill,
            SkillDialog,
            SkillUseDialog,
            SkillInput,
            SkillUseSuccessDialog,
            SkillEffectDialog,
            GameSpeedDialog,
            TutorialFinishDialog,
            Finish,
        }

        /// <summary>
        /// Used as an index into bgRootList, so that inspector array needs at least two entries in
        /// this order.
        /// </summary>
        public enum BgPos
        {
            AllFront,
            BattleViewBack,
        }


        /// <summary>
        /// Used as an index into arrowRootList, which therefore needs at least nine entries, one
        /// for GameSpeed at index 8. arrowObjList is also indexed with EnemyBase, whose value 0
        /// selects its first arrow object no matter which root that arrow is placed under.
        /// </summary>
        public enum ArrowPos
        {
            EnemyBase,
            PlayerBase,
            HandCard,
            Mana,
            BowUnit,
            EnemyUnit,
            OverrideUnit,
            SkillGauge,
            GameSpeed,
        }

        /// <summary>
        /// Length of arrowObjList. The card-tracking methods pair arrow i with the i-th matching
        /// card, so with 2, at most two cards are pointed at.
        /// </summary>
        private const int ArrowNumMax = 2;

        /// <summary>
        /// Starts as None, so LateUpdate does nothing and IsPlayingTutorial is false until
        /// StartTutorial runs.
        /// </summary>
        public Step CurrentStep { get; private set; }

        public bool IsPlayingTutorial
        {
            get { return (CurrentStep != Step.None && CurrentStep != Step.Finish); }
        }

        public bool IsFinished
        {
            // Reads the completion flag kept by TutorialManager, which ProcFinishStep sets, so
            // this is independent of CurrentStep.
            get { return (TutorialManager.I.IsFinished(TutorialManager.TutorialType.Battle)); }
        }

        public bool IsSummonUnitTutorial
        {
            // True during either summon input step. CheckSummonUnit decides which unit ID each of
            // them accepts.
            get { return (CurrentStep == Step.BowUnitSummonInput || CurrentStep == Step.SpearUnitSummonInput); }
        }

        public bool IsActivateOverride
        {
            get { return (CurrentStep == Step.OverrideInput); }
        }

        public bool IsActivateSkillTutorial
        {
            get { return (CurrentStep == Step.SkillInput); }
        }

        /// <summary>
        /// Supplies every view, manager and the input controller that the steps drive. It must be
        /// assigned in the inspector.
        /// </summary>
        [SerializeField]
        private BattleScene scene;

        /// <summary>
        /// Parent transforms for arrow placement, indexed by ArrowPos.
        /// </summary>
        [SerializeField]
        private Transform[] arrowRootList;

        /// <summary>
        /// Parent transforms for the background view, indexed by BgPos.
        /// </summary>
        [SerializeField]
        private Transform[] bgRootList;

        /// <summary>
        /// Seconds waited before the enemy unit spawns. WaitForSeconds uses scaled time, so this
        /// only elapses while Time.timeScale is above zero.
        /// </summary>
        [SerializeField]
        private float enemyUnitSummonBeforeWaitDuration = 1.0f;

        /// <summary>
        /// Seconds waited after the enemy spawn before advancing. Like the previous wait, it counts
        /// scaled time.
        /// </summary>
        [SerializeField]
        private float enemyUnitSummonAfterWaitDuration = 1.0f;

        /// <summary>
        /// Passed to SkillManager.Recovery once per frame during the ChargeSkill step.
        /// </summary>
        [SerializeField]
        private float skillRecoveryVal = 3.0f;

        /// <summary>
        /// Upper limit on the local y of arrows over bow-unit cards. For example, a local y of 150
        /// becomes 120.
        /// </summary>
        [SerializeField]
        private float cardArrowMaxY = 120.0f;

        /// <summary>
        /// Mask scale used for both x and y, with z fixed at 1, when highlighting either base.
        /// </summary>
        [SerializeField]
        private float baseMaskScale = 20.0f;

        /// <summary>
        /// Mask scale used for x and y when highlighting the first enemy unit.
        /// </summary>
        [SerializeField]
        private float unitMaskScale = 10.0f;

        /// <summary>
        /// World-space upward offset added to the enemy unit position when placing the mask. With
        /// 0.75, a unit at y 2.0 puts the mask at y 2.75.
        /// </summary>
        [SerializeField]
        private float unitMaskPosOffset = 0.75f;

        /// <summary>
        /// The slots exist from construction, but each entry stays null until StartTutorial fills
        /// it.
        /// </summary>
        private GameObject[] arrowObjList = new GameObject[ArrowNumMax];

        /// <summary>
        /// Created in StartTutorial. Every step method uses it without a null check.
        /// </summary>
        private TutorialBgView bgView = null;

        /// <summary>
        /// Created in StartTutorial, hidden at first, and shown only for the base and enemy-unit
        /// highlight steps.
        /// </summary>
        private TutorialSpriteMaskView maskView = null;

        /// <summary>
        /// Runs after every Update, so arrows follow cards that moved this frame. Only the steps
        /// listed below are handled; in all other steps the arrows stay where the step methods left
        /// them.
        /// </summary>
        private void LateUpdate()
        {
            switch (CurrentStep)
            {
            default:
                {
                    break;
                }

            case Step.BowUnitSummonDialog:
            case Step.BowUnitSummonInput:
                {
                    // During both bow-unit steps, the arrows track every hand card of the tutorial
                    // summon unit.
                    UpdateUnitCardArrow(DataManager.I.MasterTutorial.SummonUnitID);
                    break;
                }

            case Step.OverrideDescriptDialog:
                {
                    // Points only at tutorial override-unit cards that are waiting in hand.
                    UpdateOverrideUnitCardArrow(DataManager.I.MasterTutorial.OverrideUnitID);
                    break;
                }
            case Step.SpearUnitSummonInput:
                {
                    // Same card tracking as OverrideDescriptDialog, for the second summon input.
                    UpdateOverrideUnitCardArrow(DataManager.I.MasterTutorial.OverrideUnitID);
                    break;
                }

            case Step.SpearUnitSummonDialog:
            case Step.OverrideInput:
                {
                    // Points at the override button once a card of the tutorial unit is selected,
                    // and at that unit's hand cards otherwise.
                    UpdateOverrideCommandButtonArrow(DataManager.I.MasterTutorial.OverrideUnitID);
                    break;
                }
            }
        }

        /// <summary>
        /// Must be called once before any step runs. It disables the speed and header controls
        /// until ProcFinishStep restores them, creates the shared objects, and enters the first
        /// step. Each call creates a new set of objects.
        /// </summary>
        public void StartTutorial()
        {
            scene.SpeedView.Interactable = false;
            scene.HeaderView.Interactable = false;

            for (int i = 0; i < arrowObjList.Length; ++i)
            {
                arrowObjList[i] = TutorialManager.I.InstantiateArrowObject(null);
                // Arrows stay hidden until a step or LateUpdate shows them.
                arrowObjList[i].SetActive(false);
            }

            bgView = TutorialManager.I.InstantiateBgView(null);

            maskView = TutorialManager.I.InstantiateMaskView();
            // The mask stays hidden until WinConditionDialog enables it.
            maskView.SetActive(false);

            ChangeStep(Step.TutorialStartDialog);
        }

        /// <summary>
        /// Called from dialog close callbacks and coroutines in this class. For the input steps it
        /// must be called by outside code, since nothing here leaves BowUnitSummonInput,
        /// OverrideInput, SpearUnitSummonInput or SkillInput.
        /// </summary>
        public void NextStep()
        {
            ChangeStep(CurrentStep + 1);
        }

        /// <summary>
        /// Returns true only in the two summon input steps, and only for the unit ID that step
        /// expects: SummonUnitID for the bow step and OverrideUnitID for the spear step. Any other
        /// step returns false.
        /// </summary>
        public bool CheckSummonUnit(int id)
        {
            if (CurrentStep == Step.BowUnitSummonInput)
            {
                if (DataManager.I.MasterTutorial.SummonUnitID == id)
                {
                    return (true);
                }
            }
            else if (CurrentStep == Step.SpearUnitSummonInput)
            {
                if (DataManager.I.MasterTutorial.OverrideUnitID == id)
                {
                    return (true);
                }
            }

            return (false);
        }

        /// <summary>
        /// Both IDs must equal OverrideUnitID, so an override counts only between two cards of the
        /// tutorial unit, and only during OverrideInput.
        /// </summary>
        public bool CheckOverrideUnit(int idA, int idB)
        {
            if (CurrentStep == Step.OverrideInput)
            {
                if (DataManager.I.MasterTutorial.OverrideUnitID == idA && DataManager.I.MasterTutorial.OverrideUnitID == idB)
                {
                    return (true);
                }
            }

            return (false);
        }

        /// <summary>
        /// CurrentStep is set before the dispatch, so the properties and LateUpdate already see the
        /// new step while its Proc method runs. Coroutine steps run through this MonoBehaviour's
        /// StartCoroutine.
        /// </summary>
        private void ChangeStep(Step step)
        {
            CurrentStep = step;
            switch (step)
            {
            // Covers None and any value without a handler. Nothing happens, and the tutorial stays
            // on that value.
            default:
                {
                    break;
                }

            case Step.TutorialStartDialog:
                {
                    StartCoroutine(ProcTutorialStartDialogStep());
                    break;
                }

            case Step.WinConditionDialog:
                {
                    ProcWinConditionDialogStep();
                    break;
                }

            case Step.LoseConditionDialog:
                {
                    ProcLoseConditionDialogStep();
                    break;
                }

            case Step.HandCardDialog:
                {
                    ProcHandCardDialogStep();
                    break;
                }

            case Step.ManaDialog:
                {
                    ProcManaDialogStep();
                    break;
                }

            case Step.SummonDialog:
                {
                    ProcSummonDialogStep();
                    break;
                }

            case Step.BowUnitSummonDialog:
                {
                    ProcBowUnitSummonDialogStep();
                    break;
                }

            case Step.BowUnitSummonInput:
                {
                    ProcBowUnitSummonInputStep();
                    break;
                }

            case Step.BowUnitSummonSuccessDialog:
                {
                    StartCoroutine(ProcBowUnitSummonSuccessDialogStep());
                    break;
                }

            case Step.SummonEnemyUnit:
                {
                    StartCoroutine(ProcSummonEnemyUnitStep());
                    break;
                }

            case Step.UnitTypeDialog:
                {
                    ProcUnitTypeDialogStep();
                    break;
                }

            case Step.UnitTypeAffinityDialog:
                {
                    ProcUnitTypeAffinityDialogStep();
                    break;
                }

            case Step.OverrideDialog:
                {
                    ProcOverrideDialogStep();
                    break;
                }

            case Step.OverrideDescriptDialog:
                {
                    ProcOverrideDescriptDialogStep();
                    break;
                }

            case Step.SpearUnitSummonDialog:
                {
                    ProcSpearUnitSummonDialogStep();
                    break;
                }

            case Step.OverrideInput:
                {
                    ProcOverrideInputStep();
                    break;
                }

            case Step.SpearUnitSummonInput:
                {
                    ProcSpearUnitSummonInput();
                    break;
                }

            case Step.SpearUnitSummonSuccessDialog:
                {
                    StartCoroutine(ProcSpearUnitSummonSuccessDialogStep());
                    break;
                }

            case Step.ChargeSkill:
                {
                    StartCoroutine(ProcChargeSkill());
                    break;
                }

            case Step.SkillDialog:
                {
                    ProcSkillDialogStep();
                    break;
                }

            case Step.SkillUseDialog:
                {
                    ProcSkillUseDialogStep();
                    break;
                }

            case Step.SkillInput:
                {
                    ProcSkillInput();
                    break;
                }

            case Step.SkillUseSuccessDialog:
                {
                    ProcSkillUseSuccessDialogStep();
                    break;
                }

            case Step.SkillEffectDialog:
                {
                    ProcSkillEffectDialogStep();
                    break;
                }

            case Step.GameSpeedDialog:
                {
                    ProcGameSpeedDialogStep();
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



            }
        }

        /// <summary>
        /// Pauses the game for the opening dialog. The yield return null loop still resumes every
        /// frame while Time.timeScale is zero, so polling continues during the pause.
        /// </summary>
        private IEnumerator ProcTutorialStartDialogStep()
        {
            Time.timeScale = 0.0f;

            // カードが有効になるまで待つ
            while (true)
            {
                // Retries each frame until CardView can select the summon unit's card. If that
                // never succeeds, the coroutine waits forever and the dialog never opens.
                if (scene.CardView.SetSelectIdxFromUnitID(DataManager.I.MasterTutorial.SummonUnitID))
                {
                    break;
                }

                yield return null;
            }

            // The background goes under the AllFront root for the opening dialog.
            bgView.SetParent(bgRootList[(int)BgPos.AllFront]);
            bgView.Open();

            var dialog = DialogManager.I.InstantiateTutorialBattleStartDialog();
            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }

        private void ProcWinConditionDialogStep()
        {
            // Arrow 0 goes under the enemy base root. With worldPositionStays false, it keeps its
            // local offset relative to the new parent.
            arrowObjList[(int)ArrowPos.EnemyBase].transform.SetParent(arrowRootList[(int)ArrowPos.EnemyBase], false);
            arrowObjList[(int)ArrowPos.EnemyBase].SetActive(true);

            // Every scene view and the header menu button are blacked out here. Later steps lift
            // these blackouts selectively.
            scene.HeaderView.BlackOutMenuButton(true);

            scene.BattleView.BlackOut(true);
            scene.ManaView.BlackOut(true);
            scene.SpeedView.BlackOut(true);
            scene.SkillView.BlackOut(true);
            scene.CardView.BlackOut(true);
            scene.BattleGuideView.BlackOut(true);

            bgView.Hide();

            // The mask is centred on the enemy base's world position at baseMaskScale.
            maskView.SetActive(true);
            maskView.SetPos(scene.BattleField.EnemyBase.transform.position);
            maskView.SetScale(new Vector3(baseMaskScale, baseMaskScale, 1.0f));

            var dialog = DialogManager.I.InstantiateTutorialBattleWinConditionDialog();
            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    // The arrow is hidden before the dialog closes, so it is already gone when the
                    // next step re-parents it.
                    arrowObjList[(int)ArrowPos.EnemyBase].SetActive(false);
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }


        private void ProcLoseConditionDialogStep()
        {
            // The same arrow 0 is moved under the PlayerBase root.
            arrowObjList[(int)ArrowPos.EnemyBase].transform.SetParent(arrowRootList[(int)ArrowPos.PlayerBase], false);
            arrowObjList[(int)ArrowPos.EnemyBase].SetActive(true);

            // The mask is still active from the previous step and only moves to the player base.
            maskView.SetPos(scene.BattleField.PlayerBase.transform.position);
            maskView.SetScale(new Vector3(baseMaskScale, baseMaskScale, 1.0f));


            var dialog = DialogManager.I.InstantiateTutorialBattleLoseConditionDialog();
            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    arrowObjList[(int)ArrowPos.EnemyBase].SetActive(false);
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }

        private void ProcHandCardDialogStep()
        {
            // Arrow 0 moves to the hand card root.
            arrowObjList[(int)ArrowPos.EnemyBase].transform.SetParent(arrowRootList[(int)ArrowPos.HandCard], false);
            arrowObjList[(int)ArrowPos.EnemyBase].SetActive(true);

            // The background, hidden since WinConditionDialog, is shown again under the
            // BattleViewBack root.
            bgView.SetParent(bgRootList[(int)BgPos.BattleViewBack]);
            bgView.Show();

            // The battle and card views come out of blackout, while the mana, speed, skill and
            // guide views stay dark.
            scene.BattleView.BlackOut(false);
            scene.CardView.BlackOut(false);

            // The mask is hidden here and not used again until UnitTypeDialog.
            maskView.SetActive(false);

            var dialog = DialogManager.I.InstantiateTutorialBattleHandCardDialog();
            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    arrowObjList[(int)ArrowPos.EnemyBase].SetActive(false);
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }

        private void ProcManaDialogStep()
        {
            arrowObjList[(int)ArrowPos.EnemyBase].transform.SetParent(arrowRootList[(int)ArrowPos.Mana], false);
            arrowObjList[(int)ArrowPos.EnemyBase].SetActive(true);

            var dialog = DialogManager.I.InstantiateTutorialBattleManaDialog();

            // Blackout is swapped so that only the mana view is lit among these three.
            scene.BattleView.BlackOut(true);
            scene.CardView.BlackOut(true);
            scene.ManaView.BlackOut(false);

            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    arrowObjList[(int)ArrowPos.EnemyBase].SetActive(false);
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }

        private void ProcSummonDialogStep()
        {
            arrowObjList[(int)ArrowPos.EnemyBase].transform.SetParent(arrowRootList[(int)ArrowPos.HandCard], false);
            arrowObjList[(int)ArrowPos.EnemyBase].SetActive(true);

            var dialog = DialogManager.I.InstantiateTutorialBattleSummonDialog();

            // Mana goes dark again and the battle and card views are lit for the summon
            // explanation.
            scene.ManaView.BlackOut(true);

            scene.BattleView.BlackOut(false);
            scene.CardView.BlackOut(false);

            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    arrowObjList[(int)ArrowPos.EnemyBase].SetActive(false);
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }

        private void ProcBowUnitSummonDialogStep()
        {
            // Arrow 0 is re-parented but not activated. LateUpdate shows it and places it on the
            // summon cards during this step and the next.
            arrowObjList[(int)ArrowPos.EnemyBase].transform.SetParent(arrowRootList[(int)ArrowPos.BowUnit], false);

            var dialog = DialogManager.I.InstantiateTutorialBattleBowUnitSummonDialog();

            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }

        private void ProcBowUnitSummonInputStep()
        {
            // Only the tutorial summon unit's card is made interactable, and input enters the
            // first-summon state. The step stays here until NextStep is called from outside.
            scene.CardView.InteractableCard(DataManager.I.MasterTutorial.SummonUnitID, true);
            scene.Input.ChangeState(BattleInputController.State.TutorialFirstSummon);
        }

        /// <summary>
        /// Restores the views, resets the arrows and lets the game run unpaused for one second
        /// before pausing again for the dialog. Time.timeScale must be 1 before the wait, because
        /// WaitForSeconds counts scaled time and would never finish at zero.
        /// </summary>
        private IEnumerator ProcBowUnitSummonSuccessDialogStep()
        {
            bgView.Hide();

            scene.HeaderView.BlackOutMenuButton(false);
            scene.ManaView.BlackOut(false);
            scene.SpeedView.BlackOut(false);
            scene.SkillView.BlackOut(false);
            scene.BattleGuideView.BlackOut(false);

            foreach (GameObject work in arrowObjList)
            {
                // Zeroing the local position means the next SetParent with worldPositionStays
                // false puts the arrow exactly at the new root.
                work.transform.localPosition = Vector3.zero;
                work.SetActive(false);
            }

            Time.timeScale = 1.0f;
            scene.Input.ChangeState(BattleInputController.State.None);

            // 少し待つ
            yield return new WaitForSeconds(1.0f);

            // The game pauses again while the success dialog is shown.
            Time.timeScale = 0.0f;

            var dialog = DialogManager.I.InstantiateTutorialBattleBowUnitSummonSuccessDialog();

            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    dialog.Close(() =>
                    {
                        // The game resumes before advancing, so the scaled-time waits in
                        // ProcSummonEnemyUnitStep can elapse.
                        Time.timeScale = 1.0f;
                        NextStep();
                    });
                });
        }

        /// <summary>
        /// Waits, spawns the tutorial enemy and waits again without user input, then advances
        /// automatically.
        /// </summary>
        private IEnumerator ProcSummonEnemyUnitStep()
        {
            yield return new WaitForSeconds(enemyUnitSummonBeforeWaitDuration);

            // ProcUnitTypeDialogStep reads EnemyUnitList[0] right after this step, so this spawn
            // must leave that list non-empty.
            scene.UnitManager.InstantiateEnemyUnit(new BattleUnitData(DataManager.I.MasterTutorial.EnemyUnitID, 1, 1, false), scene.UIManager);

            yield return new WaitForSeconds(enemyUnitSummonAfterWaitDuration);

            NextStep();
        }

        /// <summary>
        /// Pauses the game and highlights the first enemy unit with the arrow and the mask.
        /// </summary>
        private void ProcUnitTypeDialogStep()
        {
            Time.timeScale = 0.0f;

            arrowObjList[(int)ArrowPos.EnemyBase].transform.SetParent(arrowRootList[(int)ArrowPos.EnemyUnit], false);
            arrowObjList[(int)ArrowPos.EnemyBase].SetActive(true);
            // Setting the world position after SetParent overrides the root placement, putting the
            // arrow on the enemy's status view.
            arrowObjList[(int)ArrowPos.EnemyBase].transform.position = scene.UnitManager.EnemyUnitList[0].StatusView.transform.position;

            scene.HeaderView.BlackOutMenuButton(true);

            scene.ManaView.BlackOut(true);
            scene.SpeedView.BlackOut(true);
            scene.SkillView.BlackOut(true);

            scene.BattleView.BlackOut(true);
            scene.CardView.BlackOut(true);
            scene.BattleGuideView.BlackOut(true);

            maskView.SetActive(true);
            // For example, with the defaults the mask sits 0.75 above the enemy unit at scale 10
            // by 10.
            maskView.SetPos(scene.UnitManager.EnemyUnitList[0].transform.position + new Vector3(0.0f, unitMaskPosOffset, 0.0f));
            maskView.SetScale(new Vector3(unitMaskScale, unitMaskScale, 1.0f));

            var dialog = DialogManager.I.InstantiateTutorialBattleUnitTypeDialog();

            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    arrowObjList[(int)ArrowPos.EnemyBase].SetActive(false);
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }

        private void ProcUnitTypeAffinityDialogStep()
        {
            // The background goes to AllFront, the mask is hidden and every view is lit for the
            // affinity explanation. The game remains paused.
            bgView.SetParent(bgRootList[(int)BgPos.AllFront]);
            bgView.Show();

            maskView.SetActive(false);

            scene.HeaderView.BlackOutMenuButton(false);

            scene.ManaView.BlackOut(false);
            scene.SpeedView.BlackOut(false);
            scene.SkillView.BlackOut(false);

            scene.BattleView.BlackOut(false);
            scene.CardView.BlackOut(false);
            scene.BattleGuideView.BlackOut(false);

            var dialog = DialogManager.I.InstantiateTutorialBattleUnitTypeAffinityDialog();

            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }


        /// <summary>
        /// The background goes behind the battle view and all arrows are hidden. The side views are
        /// blacked out while the battle and card views stay lit from the previous step.
        /// </summary>
        private void ProcOverrideDialogStep()
        {
            bgView.SetParent(bgRootList[(int)BgPos.BattleViewBack]);
            bgView.Show();

            foreach (GameObject work in arrowObjList)
            {
                work.SetActive(false);
            }

            scene.HeaderView.BlackOutMenuButton(true);

            scene.ManaView.BlackOut(true);
            scene.SpeedView.BlackOut(true);
            scene.SkillView.BlackOut(true);
            scene.BattleGuideView.BlackOut(true);

            var dialog = DialogManager.I.InstantiateTutorialBattleOverrideDialog();

            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }

        /// <summary>
        /// The background returns to AllFront and the side views are lit. Meanwhile LateUpdate
        /// points arrows at the override unit's hand cards.
        /// </summary>
        private void ProcOverrideDescriptDialogStep()
        {
            bgView.SetParent(bgRootList[(int)BgPos.AllFront]);
            bgView.Show();

            scene.HeaderView.BlackOutMenuButton(false);

            scene.ManaView.BlackOut(false);
            scene.SpeedView.BlackOut(false);
            scene.SkillView.BlackOut(false);
            scene.BattleGuideView.BlackOut(false);

            var dialog = DialogManager.I.InstantiateTutorialBattleOverrideDescriptDialog();

            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }

        /// <summary>
        /// The background goes back behind the battle view and the side views darken. LateUpdate
        /// switches the arrows to the override button or card targeting.
        /// </summary>
        private void ProcSpearUnitSummonDialogStep()
        {
            bgView.SetParent(bgRootList[(int)BgPos.BattleViewBack]);
            bgView.Show();

            scene.HeaderView.BlackOutMenuButton(true);

            scene.ManaView.BlackOut(true);
            scene.SpeedView.BlackOut(true);
            scene.SkillView.BlackOut(true);
            scene.BattleGuideView.BlackOut(true);

            var dialog = DialogManager.I.InstantiateTutorialBattleSpearUnitSummonDialog();

            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }

        /// <summary>
        /// Every card is made interactable, not just the tutorial unit's, and input enters the
        /// override state. Advancing depends on an outside NextStep call.
        /// </summary>
        private void ProcOverrideInputStep()
        {
            scene.CardView.InteractableCard(true);
            scene.Input.ChangeState(BattleInputController.State.TutorialOverride);
        }

        /// <summary>
        /// Only the input state changes. Card interactability carries over from OverrideInput.
        /// </summary>
        private void ProcSpearUnitSummonInput()
        {
            scene.Input.ChangeState(BattleInputController.State.TutorialSecondSummon);
        }

        /// <summary>
        /// Mirrors the bow success step, but the close callback leaves Time.timeScale at zero.
        /// ProcChargeSkill, the next step, sets it back to 1.
        /// </summary>
        private IEnumerator ProcSpearUnitSummonSuccessDialogStep()
        {
            bgView.Hide();

            scene.HeaderView.BlackOutMenuButton(false);
            scene.ManaView.BlackOut(false);
            scene.SpeedView.BlackOut(false);
            scene.SkillView.BlackOut(false);
            scene.BattleGuideView.BlackOut(false);

            foreach (GameObject work in arrowObjList)
            {
                work.transform.localPosition = Vector3.zero;
                work.SetActive(false);
            }

            Time.timeScale = 1.0f;
            scene.Input.ChangeState(BattleInputController.State.None);

            // 少し待つ
            yield return new WaitForSeconds(1.0f);

            Time.timeScale = 0.0f;

            var dialog = DialogManager.I.InstantiateTutorialBattleSpearUnitSummonSuccessDialog();

            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }

        /// <summary>
        /// Runs the game and fills the skill gauge by skillRecoveryVal per frame until it is full,
        /// then advances. Recovery is called before the check, so it runs at least once even if the
        /// gauge is already full.
        /// </summary>
        private IEnumerator ProcChargeSkill()
        {
            Time.timeScale = 1.0f;

            while (true)
            {
                scene.SkillManager.Recovery(skillRecoveryVal);

                if (scene.SkillManager.IsSkillGaugeMax)
                {
                    break;
                }

                yield return null;
            }

            NextStep();
        }

        /// <summary>
        /// Blacks out every view except the skill view, points arrow 0 at the skill gauge root and
        /// pauses the game.
        /// </summary>
        private void ProcSkillDialogStep()
        {
            bgView.SetParent(bgRootList[(int)BgPos.BattleViewBack]);
            bgView.Show();

            scene.HeaderView.BlackOutMenuButton(true);

            scene.ManaView.BlackOut(true);
            scene.SpeedView.BlackOut(true);
            scene.BattleView.BlackOut(true);
            scene.CardView.BlackOut(true);
            scene.BattleGuideView.BlackOut(true);

            arrowObjList[(int)ArrowPos.EnemyBase].transform.SetParent(arrowRootList[(int)ArrowPos.SkillGauge], false);
            arrowObjList[(int)ArrowPos.EnemyBase].SetActive(true);

            Time.timeScale = 0.0f;

            var dialog = DialogManager.I.InstantiateTutorialBattleSkillDialog();

            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }

        /// <summary>
        /// Changes no views, so the arrow stays on the skill gauge for this dialog.
        /// </summary>
        private void ProcSkillUseDialogStep()
        {
            var dialog = DialogManager.I.InstantiateTutorialBattleSkillUseDialog();

            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }

        /// <summary>
        /// Keeps the game paused while input is in the skill state. NextStep must come from
        /// outside.
        /// </summary>
        private void ProcSkillInput()
        {
            Time.timeScale = 0.0f;
            scene.Input.ChangeState(BattleInputController.State.TutorialSkill);
        }

        /// <summary>
        /// The background is hidden, moved to AllFront and shown again, every view is lit and the
        /// gauge arrow is hidden. Time.timeScale is not changed here.
        /// </summary>
        private void ProcSkillUseSuccessDialogStep()
        {
            bgView.Hide();
            bgView.SetParent(bgRootList[(int)BgPos.AllFront]);
            bgView.Show();


            scene.HeaderView.BlackOutMenuButton(false);

            scene.ManaView.BlackOut(false);
            scene.SpeedView.BlackOut(false);
            scene.BattleView.BlackOut(false);
            scene.CardView.BlackOut(false);
            scene.BattleGuideView.BlackOut(false);

            arrowObjList[(int)ArrowPos.EnemyBase].SetActive(false);

            var dialog = DialogManager.I.InstantiateTutorialBattleSkillUseSuccessDialog();
            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }

        /// <summary>
        /// Shows a dialog only, with the layout left as the previous step set it.
        /// </summary>
        private void ProcSkillEffectDialogStep()
        {
            var dialog = DialogManager.I.InstantiateTutorialBattleSkillEffectDialog();

            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }

        /// <summary>
        /// Blacks out everything except the speed view and points arrow 0 at the speed control
        /// root.
        /// </summary>
        private void ProcGameSpeedDialogStep()
        {
            bgView.SetParent(bgRootList[(int)BgPos.BattleViewBack]);
            bgView.Show();

            scene.HeaderView.BlackOutMenuButton(true);

            scene.ManaView.BlackOut(true);
            scene.SpeedView.BlackOut(false);
            scene.SkillView.BlackOut(true);

            scene.BattleView.BlackOut(true);
            scene.CardView.BlackOut(true);
            scene.BattleGuideView.BlackOut(true);

            arrowObjList[(int)ArrowPos.EnemyBase].transform.SetParent(arrowRootList[(int)ArrowPos.GameSpeed], false);
            arrowObjList[(int)ArrowPos.EnemyBase].SetActive(true);

            var dialog = DialogManager.I.InstantiateTutorialBattleGameSpeedDialog();

            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    arrowObjList[(int)ArrowPos.EnemyBase].SetActive(false);
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }

        /// <summary>
        /// Lights the remaining views for the closing dialog. The speed view is not touched because
        /// GameSpeedDialog already left it lit.
        /// </summary>
        private void ProcTutorialFinishDialogStep()
        {
            bgView.SetParent(bgRootList[(int)BgPos.AllFront]);
            bgView.Show();

            scene.HeaderView.BlackOutMenuButton(false);

            scene.ManaView.BlackOut(false);
            scene.SkillView.BlackOut(false);

            scene.BattleView.BlackOut(false);
            scene.CardView.BlackOut(false);
            scene.BattleGuideView.BlackOut(false);

            var dialog = DialogManager.I.InstantiateTutorialBattleFinishDialog();

            dialog.OnPositive(
                () =>
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    dialog.Close(() =>
                    {
                        NextStep();
                    });
                });
        }

        /// <summary>
        /// Marks both the ActionSelect and Battle tutorials as finished and saves. Once the
        /// background has closed, it restores the controls disabled in StartTutorial and resumes
        /// the scene. CurrentStep stays Finish, so IsPlayingTutorial becomes false.
        /// </summary>
        private void ProcFinishStep()
        {
            TutorialManager.I.Finish(TutorialManager.TutorialType.ActionSelect);
            TutorialManager.I.Finish(TutorialManager.TutorialType.Battle);

            DataManager.I.SaveTutorialData();

            bgView.Close(() =>
            {
                scene.SpeedView.Interactable = true;
                scene.HeaderView.Interactable = true;
                scene.Resume();
            });
        }


        /// <summary>
        /// Pairs arrow i with the i-th card of the unit and hides arrows beyond the card count. For
        /// example, with one card, arrow 0 follows it and arrow 1 is hidden.
        /// </summary>
        private void UpdateUnitCardArrow(int unitId)
        {
            // ユニットIDに紐付くカードを取得
            // カードが無い矢印は非表示
            var summonCardList = scene.CardView.GetCardList(unitId);

            for (int i = 0; i < arrowObjList.Length; ++i)
            {
                if (summonCardList.Count <= i)
                {
                    arrowObjList[i].SetActive(false);
                    continue;
                }

                BattleCard card = summonCardList[i];

                var arrow = arrowObjList[i];
                arrow.SetActive(true);
                // The world position is copied from the card anchor, and the local y is then read
                // in the arrow's parent space for the clamp.
                arrow.transform.position = card.TutorialArrowRoot.position;

                Vector3 localPos = arrow.transform.localPosition;
                // For example, a local y of 130 is clamped to 120, while 100 is left unchanged.
                if (localPos.y >= cardArrowMaxY)
                {
                    localPos.y = cardArrowMaxY;
                    arrow.transform.localPosition = localPos;
                }
            }
        }

        /// <summary>
        /// Like UpdateUnitCardArrow, but it skips cards that are not in the WaitHandCard state and
        /// applies no clamp.
        /// </summary>
        private void UpdateOverrideUnitCardArrow(int unitId)
        {
            // ユニットIDに紐付くカードを取得
            // カードが無い矢印は非表示
            var summonCardList = scene.CardView.GetCardList(unitId);

            for (int i = 0; i < arrowObjList.Length; ++i)
            {
                if (summonCardList.Count <= i)
                {
                    arrowObjList[i].SetActive(false);
                    continue;
                }

                BattleCard card = summonCardList[i];

                if (card.CurrentState != BattleCard.State.WaitHandCard)
                {
                    arrowObjList[i].SetActive(false);
                    continue;
                }

                var arrow = arrowObjList[i];
                arrow.SetActive(true);
                arrow.transform.position = card.TutorialArrowRoot.position;

                // The arrow on a card that is not selected gets its local y raised by 50, for
                // example from 30 to 80. The selected card keeps the anchor position.
                if (scene.CardView.SelectCard != card)
                {
                    // 選択状態じゃないなら下に表示
                    Vector3 localPos = arrow.transform.localPosition;
                    localPos.y += 50.0f;
                    arrow.transform.localPosition = localPos;
                }
            }
        }

        /// <summary>
        /// Shows either a single arrow on the override button or arrows on the unit's hand cards,
        /// depending on which card is selected.
        /// </summary>
        private void UpdateOverrideCommandButtonArrow(int unitId)
        {
            // ユニットIDに紐付くカードを取得
            // カードが無い矢印は非表示
            var summonCardList = scene.CardView.GetCardList(unitId);

            for (int i = 0; i < arrowObjList.Length; ++i)
            {
                // All arrows are hidden first, so any arrow shown in an earlier frame disappears
                // when this frame needs fewer.
                arrowObjList[i].SetActive(false);
            }

            // 選択中のユニットならボタン
            // それ以外ならカード
            if (scene.CardView.SelectCard.BattleUnitData.ID == unitId)
            {
                // If the selected tutorial card is not waiting in hand, no arrow is shown this
                // frame.
                if (scene.CardView.SelectCard.CurrentState != BattleCard.State.WaitHandCard)
                {
                    arrowObjList[0].SetActive(false);
                    return;
                }

                arrowObjList[0].SetActive(true);
                // Arrow 0 sits on the override button, lowered by 48 local units. For example, a
                // local y of 200 becomes 152.
                arrowObjList[0].transform.position = scene.CardView.OverrideButtonTrans.position;

                Vector3 localPos = arrowObjList[0].transform.localPosition;
                localPos.y -= 48.0f;
                arrowObjList[0].transform.localPosition = localPos;
            }
            else
            {
                // Same card targeting as UpdateOverrideUnitCardArrow, except that every shown
                // arrow gets the 50-unit raise without a selection check.
                for (int i = 0; i < arrowObjList.Length; ++i)
                {
                    if (summonCardList.Count <= i)
                    {
                        arrowObjList[i].SetActive(false);
                        continue;
                    }

                    BattleCard card = summonCardList[i];

                    if (card.CurrentState != BattleCard.State.WaitHandCard)
                    {
                        arrowObjList[i].SetActive(false);
                        continue;
                    }

                    arrowObjList[i].SetActive(true);
                    arrowObjList[i].transform.position = card.TutorialArrowRoot.position;

                    // 選択状態じゃないなら
                    Vector3 localPos = arrowObjList[i].transform.localPosition;
                    localPos.y += 50.0f;
                    arrowObjList[i].transform.localPosition = localPos;

                }
            }
        }
    }
}
