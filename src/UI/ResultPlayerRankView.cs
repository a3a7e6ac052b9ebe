/*
 * Shows the player's rank number and experience gauge after a result. ApplyParam takes a tuple of
 * rank, current experience and experience needed for the next rank, and passes it to ApplyRank and
 * ApplyExp. PlayNumEffect starts the rank effect on a separate animator.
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
    public sealed class ResultPlayerRankView : BaseAnimationView<(int, int, int)>
    {
        #region Field Inspector
        [SerializeField]
        private Button okButton = null;
        [SerializeField]
        private Image gaugeImage = null;
        [SerializeField]
        private ImageNum imageNum = null;
        [SerializeField]
        private ImageNum animeImageNum = null;
        [SerializeField]
        private Animator effectAnimator = null;
        #endregion Field Inspector

        #region Method
        /**
         * Viewにパラメータを適応.
         * @param param プレイヤーのランク,現在の経験値,次のランクに必要な経験値
         */
        public override void ApplyParam((int, int, int) param)
        {
            ApplyRank(param.Item1);
            ApplyExp(param.Item2, param.Item3);
        }

        /**
         * ランクを表示する
         * @param rank 表示したいランク
         */
        public void ApplyRank(int rank)
        {
            imageNum.SetNum(rank);
            animeImageNum.SetNum(rank);
        }

        /**
         * 経験値バーを表示する
         * @param exp 現在の経験値
         * @param max 最大経験値
         */
        public void ApplyExp(int exp, int max)
        {
            // A max of zero or less shows a full gauge instead of dividing by it.
            if (max <= 0)
            {
                gaugeImage.fillAmount = 1.0f;
                return;
            }

            // The fill is the fraction of max reached: 30 of 120 gives 0.25.
            float per = (float)exp / (float)max;
            gaugeImage.fillAmount = per;
        }

        /**
         * プレイヤーのランクを表示する演出を再生する
         * @param isRankMax 最大ランクプレイかどうか
         */
        public void PlayNumEffect(bool isRankMax)
        {
            // Both values are set in the same call, so IsRankMax is already in place when the
            // animator reacts to the trigger.
            effectAnimator.SetTrigger("IsPlayNum");
            effectAnimator.SetBool("IsRankMax", isRankMax);
        }

        /**
         * OKボタンをクリックした時の処理を登録する.
         * @param action クリック時の処理
         */
        public void OnClickOkButton(Action action)
        {
            // Each call adds another listener.
            okButton.onClick.AddListener(() => action?.Invoke());
        }
        #endregion Method
    }
}
