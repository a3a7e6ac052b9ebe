/*
 * Drives the result-screen tutorial as a linear sequence of steps. StartTutorial creates one
 * shared arrow and a background overlay, then enters the first step. Each dialog step moves the
 * arrow and background to serialized anchors, shows a TutorialDialog and, after the positive
 * button's close finishes, calls NextStep. NextStep relies on the Step values being consecutive.
 * The waiting step does not advance by itself: it hides the overlays and fires its callback, and
 * outer code must call NextStep to reach the player-rank dialog. Finish records completion in
 * TutorialManager and fires the finish callback.
 */
using System;
using Framework;
using Project.Common;
using Project.Db;
using Project.Scene;
using Project.UI;
using UnityEngine;

namespace Project.App.Result
{
    //---------------------------------------
    // リザルトシーンのチュートリアル制御
    //---------------------------------------
    public sealed class ResultTutorialController : MonoBehaviour
    {
        /// <summary>
        /// The values are used as indices into bgRootList, so that array must hold its anchors in
        /// this order and have at least three entries.
        /// </summary>
        public enum BgPos
        {
            AllFront,
            TotalScoreBack,
            PlayerRankGaugeBack,
        }

        /// <summary>
        /// The values are used as indices into arrowRootList, which must follow this order with at
        /// least three entries.
        /// </summary>
        public enum ArrowPos
        {
            TotalScore,
            ScoreRank,
            PlayerRankGauge,
        }

        /// <summary>
        /// NextStep adds 1, so the declaration order is the play order. Reordering or inserting
        /// members changes the sequence.
        /// </summary>
        public enum Step
        {
            None,
            ResultBasicInfomationDialog,
            ResultScoreDialog,
            ResultPlayEvaluationDialog,
            ResultWaitingForProgress,
            ResultPlayerRankDialog,
            Finish,
        }

        [SerializeField]
        private ResultScene scene = null;

        [SerializeField]
        private Transform[] arrowRootList = null;

        [SerializeField]
        private Transform[] bgRootList = null;

        /// <summary>
        /// Only one arrow exists. Every step moves the same instance through index 0.
        /// </summary>
        private const int ArrowNumMax = 1;

        /// <summary>
        /// Filled in StartTutorial, which must run before NextStep. Otherwise the steps find null
        /// arrows and a null bgView.
        /// </summary>
        private GameObject[] arrowObjList = new GameObject[ArrowNumMax];

        private TutorialBgView bgView = null;

        private Action startWaitingForProgressStep;
        private Action onFinishTutorial;

        public Step CurrentStep { get; private set; }

        public bool IsPlayingTutorial
        {
            // True from the first dialog until Finish, including the waiting step in which no
            // dialog is open.
            get { return CurrentStep != Step.None && CurrentStep != Step.Finish; }
        }

        public bool IsFinished
        {
            // Reads TutorialManager's completion record, which is independent of CurrentStep and
            // is set in ProcFinishStep.
            get { return TutorialManager.I.IsFinished(TutorialManager.TutorialType.Result); }
        }

        // チュートリアル開始.
        public void StartTutorial()
        {
            for (int i = 0; i < arrowObjList.Length; ++i)
            {
                // Created with no parent and hidden; each step reparents and shows it as needed.
                arrowObjList[i] = TutorialManager.I.InstantiateArrowObject(null);
                arrowObjList[i].SetActive(false);
            }
            bgView = TutorialManager.I.InstantiateBgView(null);
            ChangeStep(Step.ResultBasicInfomationDialog);
        }

        public void NextStep()
        {
            // For example, from ResultWaitingForProgress (4) this goes to ResultPlayerRankDialog
            // (5).
            ChangeStep(CurrentStep + 1);
        }

        // ステップの変更
        private void ChangeStep(Step step)
        {
            // Set before the step runs, so a callback fired inside the step, such as the waiting
            // callback, already sees the new step.
            CurrentStep = step;
            switch (step)
            {
            case Step.ResultBasicInfomationDialog:
                ProcResultBasicInfomationDialogStep();
                break;
            case Step.ResultScoreDialog:
                ProcResultScoreDialogStep();
                break;
            case Step.ResultPlayEvaluationDialog:
                ProcResultPlayEvaluationDialogStep();
                break;
            case Step.ResultWaitingForProgress:
                ProcResultWaitingForProgressStep();
                break;
            case Step.ResultPlayerRankDialog:
                ProcResultPlayerRankDialogStep();
                break;
            case Step.Finish:
                ProcFinishStep();
                break;
            }
        }

        // リザルトの基本情報説明
        private void ProcResultBasicInfomationDialogStep()
        {
            bgView.SetParent(bgRootList[(int)BgPos.AllFront]);
            // Opened here and reopened in the player-rank step. The two steps in between only
            // reparent it, because it stays open.
            bgView.Open();
            // 説明ダイアログ表示.
            TutorialDialog dialog = DialogManager.I.InstantiateTutorialResultBasicInfomationDialog();
            // The sound plays first, and NextStep waits for the close callback so the next dialog
            // never overlaps this one.
            dialog.OnPositive(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                dialog.Close(() =>
                {
                    NextStep();
                });
            });
        }

        // スコアの説明
        private void ProcResultScoreDialogStep()
        {
            // Passing false keeps the arrow's local transform values, so it is placed relative to
            // the anchor instead of keeping its world position.
            arrowObjList[0].transform.SetParent(arrowRootList[(int)ArrowPos.TotalScore], false);
            arrowObjList[0].SetActive(true);
            bgView.SetParent(bgRootList[(int)BgPos.TotalScoreBack]);

            scene.MainView.SetActiveTotalScoreRankBlackOut(true);

            // 説明ダイアログ表示.
            TutorialDialog dialog = DialogManager.I.InstantiateTutorialResultScoreDialog();
            dialog.OnPositive(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                dialog.Close(() =>
                {
                    // The blackout is removed before advancing, so the next step starts with the
                    // total score area lit.
                    scene.MainView.SetActiveTotalScoreRankBlackOut(false);

                    NextStep();
                });
            });
        }

        // プレイ評価の説明
        private void ProcResultPlayEvaluationDialogStep()
        {
            // The arrow is already active from the previous step, so it is only moved here.
            arrowObjList[0].transform.SetParent(arrowRootList[(int)ArrowPos.ScoreRank], false);

            scene.MainView.SetActiveTotalScoreBlackOut(true);

            // 説明ダイアログ表示.
            TutorialDialog dialog = DialogManager.I.InstantiateTutorialResultPlayEvaluationDialog();
            dialog.OnPositive(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                dialog.Close(() =>
                {
                    scene.MainView.SetActiveTotalScoreBlackOut(false);

                    NextStep();
                });
            });
        }

        // 進行待ち
        private void ProcResultWaitingForProgressStep()
        {
            // Both overlays are hidden so the screen can proceed normally while the tutorial
            // waits.
            arrowObjList[0].SetActive(false);
            bgView.Close();

            // The tutorial stays in this step until the outer code calls NextStep.
            startWaitingForProgressStep?.Invoke();
        }

        // プレイヤーランクの説明
        private void ProcResultPlayerRankDialogStep()
        {
            arrowObjList[0].transform.SetParent(arrowRootList[(int)ArrowPos.PlayerRankGauge], false);
            arrowObjList[0].SetActive(true);
            bgView.SetParent(bgRootList[(int)BgPos.PlayerRankGaugeBack]);
            // Reopened because the waiting step closed it.
            bgView.Open();

            // 説明ダイアログ表示.
            TutorialDialog dialog = DialogManager.I.InstantiateTutorialResultPlayerRankDialog();
            dialog.OnPositive(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                dialog.Close(() =>
                {
                    arrowObjList[0].SetActive(false);
                    bgView.Close();

                    NextStep();
                });
            });
        }

        // 説明終了
        private void ProcFinishStep()
        {
            // Completion is recorded before the callback, so IsFinished already reads true inside
            // it.
            TutorialManager.I.Finish(TutorialManager.TutorialType.Result);
            onFinishTutorial?.Invoke();
        }

        public void OnStartWaitingForProgressStep(Action action)
        {
            // Single slot: a later registration replaces the earlier one.
            startWaitingForProgressStep = action;
        }

        public void OnFinishtutorial(Action action)
        {
            onFinishTutorial = action;
        }
    }
}
