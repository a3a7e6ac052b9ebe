/*
 * Plays a coin scatter animation and reports two moments through callbacks stored by Play.
 * OnPlayMoneyRoll fires the money callback; OnFinishAnime hides the object and fires the finish
 * callback.
 */
using System;
using UnityEngine;

namespace Project.App.Reward
{
    public sealed class CoinScatterEffect : MonoBehaviour
    {
        #region SerializeField

        [SerializeField] private Animator animator = null;

        #endregion

        #region 変数

        private Action onPlayMoney;
        private Action onFinish;

        #endregion

        #region 公開メソッド

        /// <summary>
        /// エフェクトを再生する
        /// </summary>
        /// <param name="onPlayMoney"></param>
        /// <param name="onFinish"></param>
        public void Play(Action onPlayMoney, Action onFinish)
        {
            this.onPlayMoney = onPlayMoney;
            this.onFinish = onFinish;

            gameObject.SetActive(true);
            // The object is activated first, because the Animator must be active for the entry
            // trigger to take effect.
            animator.SetTrigger("IsEntry");
        }

        #endregion

        #region アニメーションイベント

        private void OnPlayMoneyRoll()
        {
            onPlayMoney?.Invoke();
        }

        private void OnFinishAnime()
        {
            // The object is hidden before the callback, so a callback that calls Play again
            // reactivates it.
            gameObject.SetActive(false);
            onFinish?.Invoke();
        }

        #endregion
    }
}
