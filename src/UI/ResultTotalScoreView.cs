/*
 * Shows the total score and clear rank on the result screen. PlayChangeScore activates the view
 * and runs a coroutine in three stages. It waits for the entry animation to reach its Idle-tagged
 * state, then counts the number up in unscaled time with a tick sound each frame. Unless skipped,
 * it then triggers the rank entry animation and waits for it to return to Idle. SetSkip cuts each
 * stage short, and IsPlayingAnime stays true until the rank sound has played. The blackout methods
 * gray the score images or show an overlay on the rank.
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
    public sealed class ResultTotalScoreView : MonoBehaviour
    {
        #region Field Inspector
        [SerializeField]
        private Animator animator = null;
        [SerializeField]
        private ImageNum totalPt = null;

        /// <summary>
        /// One object per rank, with rank value 1 mapped to index 0.
        /// </summary>
        [SerializeField]
        private GameObject[] rankObject = null;
        [SerializeField]
        private GameObject rankBlackOutObject = null;

        [SerializeField]
        private Image[] totalScoreBlackOutImage = null;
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
            isSkip = true;
        }

        /** インスタンス生成時処理 */
        private void Awake()
        {
            // The number reads 0 until a roll starts.
            ApplyScore(0);
        }

        /**
         * ランクを表示
         * @param rank 表示するランク
         */
        public void ApplyRank(ClearRank rank)
        {
            for (int ii = 0; ii < rankObject.Length; ii++)
            {
                // Only the object at index rank minus one stays active: rank 3 shows
                // rankObject[2], and a value of 0 or above the array length hides them all.
                rankObject[ii].SetActive((int)rank - 1 == ii);
            }
        }

        /**
         * スコアを表示
         * @param score 表示したいスコア数
         */
        public void ApplyScore(int score)
        {
            totalPt.SetNum(score);
        }

        /**
         * スコアの転換アニメーション再生
         * @param score 最終的に表示するスコア
         * @param duration スコアを変更するアニメーションが終わるまでの時間
         */
        public void PlayChangeScore(int score, float duration)
        {
            IsPlayingAnime = true;
            // Activating first is needed because a coroutine cannot start on an inactive object.
            gameObject.SetActive(true);
            StartCoroutine(ProcChangeScoreAnime(score, duration));
        }

        private IEnumerator ProcChangeScoreAnime(int score, float duration)
        {
            while (true)
            {
                var stateInfo = animator.GetCurrentAnimatorStateInfo(0);
                if (stateInfo.tagHash == Animator.StringToHash("Idle"))
                {
                    break;
                }

                if (isSkip)
                {
                    // Unlike ResultScoreView, skipping here sends the IsSkip trigger to the
                    // animator instead of jumping the clip to its end.
                    animator.SetTrigger("IsSkip");
                    break;
                }
                yield return null;
            }

            float elapsed = 0f;
            while (elapsed < duration)
            {
                if (isSkip)
                {
                    animator.SetTrigger("IsSkip");
                    break;
                }

                elapsed += Time.unscaledDeltaTime;
                
                ApplyScore((int)Mathf.Lerp(0, score, elapsed / duration));
                // The tick sound is requested on every frame of the count-up.
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.GameScoreUp));
                yield return null;
            }
            
            ApplyScore(score);

            if (!isSkip)
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ResultSetMenu));
                // WaitForSeconds runs on scaled time, unlike the count-up before it.
                yield return new WaitForSeconds(0.5f);
                animator.SetTrigger("IsEntry");
                // Gives the IsEntry trigger one frame before the Idle check below.
                yield return null;
            }

            while(true)
            {
                if (isSkip)
                {
                    break;
                }

                if (animator.GetCurrentAnimatorStateInfo(0).tagHash == Animator.StringToHash("Idle"))
                {
                    break;
                }
                yield return null;
            }

            // Played on every path, skipped or not, just before the view reports that it has
            // finished.
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.RankDetermination));
            IsPlayingAnime = false;
        }

        /**
         * TotalScoreをBlackOutする
         * @param isBlackOut BlackOutするかどうかのBool値
         */
        public void SetActiveBlackOutTotalScore(bool isBlackOut)
        {
            // Gray tints every listed image. White restores their own colors, since an Image's
            // color multiplies its sprite.
            Color color = isBlackOut ? Color.gray : Color.white;
            foreach (var c in totalScoreBlackOutImage)
            {
                c.color = color;
            }
        }

        /**
         * TotalScoreのランクをBlackOutする
         * @param isBlackOut BlackOutするかどうかのBool値
         */
        public void SetActiveBlackOutRank(bool isBlackOut)
        {
            rankBlackOutObject.SetActive(isBlackOut);
        }
        #endregion Method
    }
}
