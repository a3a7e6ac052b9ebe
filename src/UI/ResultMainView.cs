/*
 * Drives the result screen: win or lose art for the played character, eight itemized score rows,
 * and a total score with its clear rank. ApplyParam does all the setup from a ResultScoreData. It
 * picks the character sprite and placement, fills the row titles, stores each row's points in
 * scoreList and the total in totalScore, and prepares the voice to play on entry. Nothing is
 * counted up there. The caller later reveals rows one at a time with EnterScoreView and the total
 * with EnterTotalScoreView, polling the IsPlaying methods to know when each roll has finished.
 * SkipScoreEntryAnime flags the animator and every row so that running and pending rolls jump to
 * their final values.
 */
#region
using Framework;
using Project.Common;
using Project.Component;
using Project.Data;
using Project.Db;
using System;
using Project.Define;
using UnityEngine;
using UnityEngine.UI;
using static Project.Define.GameConfig;
#endregion

namespace Project.UI
{
    public sealed class ResultMainView : BaseAnimationView<ResultScoreData>
    {
        #region Field Inspector
        [SerializeField]
        private GameObject winObj = null;
        [SerializeField]
        private GameObject loseObj = null;
        [SerializeField]
        private Image charaImage = null;

        /// <summary>
        /// Indexed by ScoreType, so the array needs one view per ScoreType value below __Max__, in
        /// enum order.
        /// </summary>
        [SerializeField]
        private ResultScoreView[] scoreViewList = null;
        [SerializeField]
        private ResultTotalScoreView totalScoreView = null;
        [SerializeField]
        private Button okButton = null;
        #endregion Field Inspector

        #region Field
        /** スコアリスト */
        private int[] scoreList = new int[(int)ScoreType.__Max__];
        /** スコアの合計 */
        private int totalScore;
        /** スコア種別 */
        public enum ScoreType
        {
            BasePt = 0,       //基礎ポイント
            ClearPt = 1,      //達成報酬ポイント
            PhaseProgressPt,  //侵攻度
            PunishmentPt,     //ゲームオーバー減点ポイント
            BattlePt,         //戦闘勝利数ポイント
            MoneyPt,          //獲得報酬金ポイント
            CardPt,           //獲得報酬カード
            NoContinuePt,     //コンティニューなしボーナスポイント
            __Max__
        }
        /// <summary>
        /// Built in ApplyParam and run by PlayCharacterEntryVoice; before ApplyParam it is null and
        /// that call does nothing.
        /// </summary>
        private System.Action onCharacterEntry;
        #endregion Field

        #region Method
        /** 初期化時処理 */
        protected override void OnInit()
        {
            // Rows and the total stay hidden until their own PlayChangeScore activates them, which
            // lets them appear one by one.
            foreach (var ctrl in scoreViewList)
            {
                ctrl.gameObject.SetActive(false);
            }
            totalScoreView.gameObject.SetActive(false);
        }

        /**
         * Viewにパラメータを適応.
         * @param param パラメータ
         */
        public override void ApplyParam(ResultScoreData param)
        {
            MasterCharacterResource.Data charaData = DataManager.I.MasterCharacterResource.Get(param.CharacterID);

            // A clear uses the skill cut-in image at the win position. Otherwise the heavy-damage
            // image is placed at the lose position and scaled. The win branch does not set
            // localScale.
            if (param.IsGameClear)
            {
                charaImage.sprite = AssetLoader.I.GetSprite(charaData.BattleSkillCutinImageRID);
                charaImage.transform.localPosition = charaData.ResultWinPos;
            }
            else
            {
                charaImage.sprite = AssetLoader.I.GetSprite(charaData.BattleLargeDamageImageRID);
                charaImage.transform.localPosition = charaData.ResultLosePos;
                charaImage.transform.localScale = new Vector3(charaData.ResultLoseScale, charaData.ResultLoseScale, 1.0f);
            }
            // Resizes the image to the new sprite's pixel size, which is why it runs after the
            // sprite is assigned.
            charaImage.SetNativeSize();

            MasterText masterText = DataManager.I.MasterText;
            scoreViewList[(int)ScoreType.BasePt].ApplyTitle(masterText.Get(DataManager.I.MasterResultText.Get(MasterResultTextConst.ROW.BasePoint)));
            scoreViewList[(int)ScoreType.ClearPt].ApplyTitle(masterText.Get(DataManager.I.MasterResultText.Get(MasterResultTextConst.ROW.ClearPoint)));

            // The rate is shown as a whole percentage rounded down: a rate of 0.756 becomes 75.
            scoreViewList[(int)ScoreType.PhaseProgressPt].ApplyTitle(string.Format(masterText.Get(DataManager.I.MasterResultText.Get(MasterResultTextConst.ROW.PhaseProgress)), Mathf.FloorToInt(param.PhaseProgressRate * 100.0f)));
            scoreViewList[(int)ScoreType.PunishmentPt].ApplyTitle(masterText.Get(DataManager.I.MasterResultText.Get(MasterResultTextConst.ROW.Punishment)));
            // The battle, money and card rows insert their counts into the localized format text;
            // the other rows use a plain title.
            scoreViewList[(int)ScoreType.BattlePt].ApplyTitle(string.Format(masterText.Get(DataManager.I.MasterResultText.Get(MasterResultTextConst.ROW.Battle)), param.TotalBattleWinCount));
            scoreViewList[(int)ScoreType.MoneyPt].ApplyTitle(string.Format(masterText.Get(DataManager.I.MasterResultText.Get(MasterResultTextConst.ROW.Money)), param.TotalObtainMoney));
            scoreViewList[(int)ScoreType.CardPt].ApplyTitle(string.Format(masterText.Get(DataManager.I.MasterResultText.Get(MasterResultTextConst.ROW.Card)), param.CardCount));
            scoreViewList[(int)ScoreType.NoContinuePt].ApplyTitle(masterText.Get(DataManager.I.MasterResultText.Get(MasterResultTextConst.ROW.NoCotinue)));

            // The points are only stored here; they appear when EnterScoreView rolls each row in.
            scoreList[(int)ScoreType.BasePt] = param.BasePoint;
            scoreList[(int)ScoreType.ClearPt] = param.ClearPoint;
            scoreList[(int)ScoreType.PhaseProgressPt] = param.PhaseProgressPoint;
            scoreList[(int)ScoreType.PunishmentPt] = param.PunishmentPoint;
            scoreList[(int)ScoreType.BattlePt] = param.BattlePoint;
            scoreList[(int)ScoreType.MoneyPt] = param.MoneyPoint;
            scoreList[(int)ScoreType.CardPt] = param.CardPoint;
            this.scoreList[(int)ScoreType.NoContinuePt] = param.NoContinuePoint;

            totalScore = param.TotalScore;
            totalScoreView.ApplyRank(param.ClearRank);

            winObj.SetActive(param.IsGameClear);
            loseObj.SetActive(!param.IsGameClear);

            // The closure captures param, so the clear flag and character given here decide the
            // voice even though it plays later.
            onCharacterEntry = () =>
            {
                if(param.IsGameClear)
                {
                    SoundManager.I.PlaySystemVoice(param.CharacterID, VoiceManager.I.GetPlayingCharacterBattleWinVoiceRID(0));
                }
                else
                {
                    SoundManager.I.PlaySystemVoice(param.CharacterID, VoiceManager.I.GetPlayingCharacterGameOverVoice());
                }
            };
        }

        /**
         * インスタンスのTotalScoreViewをBlackにする.
         * @param isBlackOut BlackにするかどうかのBool値
         */
        public void SetActiveTotalScoreBlackOut(bool isBlackOut)
        {
            totalScoreView.SetActiveBlackOutTotalScore(isBlackOut);
        }

        /**
         * インスタンスのTotalScoreViewからRankをBlackにする.
         * @param isBlackOut BlackにするかどうかのBool値
         */
        public void SetActiveTotalScoreRankBlackOut(bool isBlackOut)
        {
            totalScoreView.SetActiveBlackOutRank(isBlackOut);
        }

        /**  スコアのエントリーアニメーションをスキップする. */
        public void SkipScoreEntryAnime()
        {
            // The skip trigger goes to the animator only while a non-Idle state is running. The
            // rows and the total are flagged regardless, so any of them entered after this call
            // shows its final score at once.
            if (IsPlayingEnterAnime())
            {
                animator.SetTrigger("IsSkip");
            }
            foreach (var ctrl in scoreViewList)
            {
                ctrl.SetSkip();
            }

            totalScoreView.SetSkip();
        }

        /**  エントリーアニメーションを再生する. */
        public void PlayEnterAnime()
        {
            animator.SetTrigger("IsEntry");
        }

        /**
         * エントリーアニメーションを再生しているかどうか.
         * @return エントリーアニメーションを再生しているかどうか.
         */
        public bool IsPlayingEnterAnime()
        {
            // Any state on layer 0 whose tag is not Idle counts as playing.
            return animator.GetCurrentAnimatorStateInfo(0).tagHash != Animator.StringToHash("Idle");
        }

        /**
         * scoreViewをエントリーする.
         * @param type スコア種別
         * @param rollDuration ロール時間
         */
        public void EnterScoreView(ScoreType type, float rollDuration)
        {
            // The row rolls from zero up to its stored points over rollDuration seconds.
            scoreViewList[(int)type].PlayChangeScore(scoreList[(int)type], rollDuration);
        }

        /**
         * scoreViewがスコアアニメーションを再生しているかどうか.
         * @parameter scoreViewがアニメーションが再生されているかどうか.
         */
        public bool IsPlayingAnimeScoreView()
        {
            // True as soon as any row is still rolling; rows that were never entered report false.
            foreach (var c in scoreViewList)
            {
                if (c.IsPlayingAnime)
                {
                    return true;
                }
            }
            return false;
        }

        /**
         * TotalScoreViewをエントリーする.
         * @param rollDuration ロール時間
         */
        public void EnterTotalScoreView(float rollDuration)
        {
            // Rolls up to the totalScore stored by ApplyParam, not to a sum of the rows.
            totalScoreView.PlayChangeScore(totalScore, rollDuration);
        }

        /**
         * TotalScoreViewがスコアアニメーションを再生しているかどうか.
         * @parameter TotalScoreViewがアニメーションが再生されているかどうか.
         */
        public bool IsPlayingAnimeTotalScoreView()
        {
            return totalScoreView.IsPlayingAnime;
        }

        /**
         * OKボタンをクリックした時の処理を登録する.
         * @param action クリック時の処理
         */
        public void OnClickOkButton(System.Action action)
        {
            // Each call adds another listener rather than replacing the previous one.
            okButton.onClick.AddListener(() => action?.Invoke());
        }
        #endregion Method

        private void PlayCharacterEntryVoice()
        {
            // Runs the voice prepared in ApplyParam for a clear or a game over.
            onCharacterEntry?.Invoke();
        }

        private void PlayBGLineEntrySE()
        {
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ResultLineIn));
        }

        private void PlayCharacterEntrySE()
        {
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ResultCharacterIn));
        }
    }
}
