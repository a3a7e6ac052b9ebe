/*
 * One row of the result screen: a title and a number that counts up from zero. PlayChangeScore
 * shows the row and starts a coroutine. The coroutine first waits for the row's entry animation to
 * reach its Idle-tagged state, then rolls the number in unscaled time and finishes on the exact
 * score. SetSkip can arrive at any point and makes the coroutine jump to the end. IsPlayingAnime
 * lets the parent poll for completion.
 */
#region
using Framework;
using Project.Common;
using Project.Component;
using Project.Data;
using Project.Db;
using System.Collections;
using System.Collections.Generic;
using Project.Define;
using UnityEngine;
using UnityEngine.UI;
using static Project.Define.GameConfig;
#endregion

namespace Project.UI
{
    public sealed class ResultScoreView : MonoBehaviour
    {
        #region Field Inspector
        [SerializeField]
        private Animator animator = null;
        [SerializeField]
        private Text titleText = null;
        [SerializeField]
        private Text scoreText = null;
        #endregion Field Inspector

        #region Field
        /** スキップ中かどうか */
        private bool isSkip;
        #endregion Field

        #region Property
        /** スコアアニメーションが再生中かどうか. */
        public bool IsPlayingAnime { get; private set; }
        #endregion Property

        #region Method
        /** スキップの設定 */
        public void SetSkip()
        {
            // Never reset, so once it is set every later roll on this row also finishes
            // immediately.
            isSkip = true;
        }

        /** インスタンス生成時処理 */
        private void Awake()
        {
            // The number reads 0 until a roll starts.
            ApplyScore(0);
        }

        /**
         * タイトルを表示
         * @param title 表示したいタイトル
         */
        public void ApplyTitle(string title)
        {
            TextManager.I.AttachText(titleText, title, TextManager.FontType.Common);
        }

        /**
         * スコアを表示
         * @param score 表示したいスコア数
         */
        public void ApplyScore(int score)
        {
            scoreText.text = score.ToString();
        }

        /**
         * スコアの転換アニメーション再生
         * @param score 最終的に表示するスコア
         * @param duration スコアを変更するアニメーションが終わるまでの時間
         */
        public void PlayChangeScore(int score, float duration)
        {
            IsPlayingAnime = true;
            // Activation comes first because Unity cannot start a coroutine on an inactive object.
            gameObject.SetActive(true);
            StartCoroutine(ProcChangeScoreAnime(score, duration));
        }

        private IEnumerator ProcChangeScoreAnime(int score, float duration)
        {
            // A row entered after skipping plays this short sound instead of the completion sound.
            if(isSkip) SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1));

            while (true)
            {
                if (animator.GetCurrentAnimatorStateInfo(0).tagHash == Animator.StringToHash("Idle"))
                {
                    break;
                }

                if (isSkip)
                {
                    var clipInfoList = animator.GetCurrentAnimatorClipInfo(0);
                    // Plays the current clip from its end (normalized time 1), so the entry
                    // animation lands in its final pose.
                    animator.Play(clipInfoList[0].clip.name, 0, 1.0f);
                    break;
                }
                yield return null;
            }

            float elapsed = 0f;
            while (elapsed < duration)
            {
                if (isSkip)
                {
                    break;
                }

                // Unscaled time keeps the roll going at the same speed when the time scale is
                // changed or zero.
                elapsed += Time.unscaledDeltaTime;
                
                // With a score of 500 and a duration of 2, half a second in shows 125; the cast
                // truncates toward zero.
                ApplyScore((int)Mathf.Lerp(0, score, elapsed / duration));
                yield return null;
            }
            
            // Sets the exact final value. This also covers a skip, and a duration of zero or less
            // where the loop never runs.
            ApplyScore(score);

            if (!isSkip) SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ResultSetMenu));

            IsPlayingAnime = false;
        }

        #endregion Method
        private void OnPlaySlideInSE()
        {
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1));
        }
    }
}
