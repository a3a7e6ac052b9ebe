/*
 * Plays the money-gain presentation. Setup stores the before and after amounts, and Play starts a
 * coroutine that runs the coin scatter. When the coin effect reaches its money moment, the money
 * view animates from before to after. IsPlaying clears only after the coin effect has finished and
 * the money view reports no running animation.
 */
using Framework;
using Project.Common;
using Project.Db;
using System.Collections;
using UnityEngine;

namespace Project.App.Reward
{
    /// <summary>
    /// 所持金を獲得した際に再生される演出を管理するクラス
    /// </summary>
    public sealed class RewardMoneyObtainEvent : MonoBehaviour, Project.App.Common.IEvent
    {
        #region SerializeField

        [SerializeField] private CoinScatterEffect coinEffect = null;
        [SerializeField] private Project.UI.ObtainMoneyView moneyView = null;

        #endregion

        #region 変数

        private int before;
        private int after;

        #endregion

        #region プロパティ

        public bool IsPlaying { get; private set; }

        public GameObject RootObject => gameObject;

        #endregion

        #region 初期化

        private void Awake()
        {
            // Hidden until played; CoinScatterEffect.Play activates it again.
            coinEffect.gameObject.SetActive(false);
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 前準備を行う
        /// </summary>
        /// <param name="before"></param>
        /// <param name="after"></param>
        public void Setup(int before, int after)
        {
            this.before = before;
            this.after = after;
        }

        /// <summary>
        /// 演出を再生する
        /// </summary>
        public void Play()
        {
            IsPlaying = true;

            StartCoroutine(ProcAnime());
        }

        #endregion

        #region コルーチン

        /// <summary>
        /// 演出のコルーチン
        /// </summary>
        /// <returns></returns>
        private IEnumerator ProcAnime()
        {
            var isFinishEffect = false;

            coinEffect.Play(
                onPlayMoney: () =>
                {
                    // The amounts are read when the callback fires. For example, Setup(100, 250)
                    // makes the view count from 100 to 250.
                    moneyView.PlayChangeMoney(before, after);
                },
                onFinish: () =>
                {
                    isFinishEffect = true;
                }
            );

            while (isFinishEffect == false)
            {
                yield return null;
            }

            // The counting can outlast the coin animation, so the event ends only when both are
            // done.
            while (moneyView.IsPlayAnimation)
            {
                yield return null;
            }

            IsPlaying = false;
        }

        #endregion
    }
}
