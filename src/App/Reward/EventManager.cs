/*
 * Runs reward presentations through the shared IEvent contract. Each public method passes its
 * arguments to the matching event's Setup, then starts PlayEvent. PlayEvent activates the event's
 * root, calls Play, polls IsPlaying once per frame, hides the root again and invokes onFinish.
 * Awake hides all three roots so none is visible before being played.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Project.App.Reward
{
    public sealed class EventManager : MonoBehaviour
    {
        #region SerializeField

        [SerializeField] private RewardMoneyObtainEvent moneyObtainEvent = null;
        [SerializeField] private RewardCharaLevelUpEvent charaLevelUpEvent = null;
        [SerializeField] private Project.App.Common.UnitObtainEvent unitObtainEvent = null;

        #endregion

        #region 初期化

        public void Awake()
        {
            moneyObtainEvent.RootObject.SetActive(false);
            charaLevelUpEvent.RootObject.SetActive(false);
            unitObtainEvent.RootObject.SetActive(false);
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 所持金の獲得イベントを実行する
        /// </summary>
        /// <param name="before"></param>
        /// <param name="after"></param>
        /// <param name="onFinish"></param>
        public void PlayMoneyObtainEvent(int before, int after, Action onFinish)
        {
            // Setup comes before the coroutine because the event's Play reads the stored amounts.
            moneyObtainEvent.Setup(before, after);

            StartCoroutine(PlayEvent(moneyObtainEvent, onFinish));
        }

        /// <summary>
        /// キャラのレベルアップイベントを実行する
        /// </summary>
        public void PlayCharaLevelUpEvent(Vector3 start, int after, Action onFinish)
        {
            charaLevelUpEvent.Setup(start, after);

            StartCoroutine(PlayEvent(charaLevelUpEvent, onFinish));
        }

        public void PlayUnitObtainEvent(Vector3 start, int after, Action onFinish)
        {
            unitObtainEvent.Setup(start, after);

            StartCoroutine(PlayEvent(unitObtainEvent, onFinish));
        }

        #endregion

        #region コルーチン

        /// <summary>
        /// 演出を再生する
        /// </summary>
        /// <returns></returns>
        private IEnumerator PlayEvent(Project.App.Common.IEvent eventAnime, Action onFinish)
        {
            eventAnime.RootObject.SetActive(true);
            eventAnime.Play();

            // This relies on Play setting IsPlaying to true before returning. Otherwise the loop
            // would exit at once. Both reward events shown here do so.
            while (eventAnime.IsPlaying)
            {
                yield return null;
            }

            // The root is hidden before onFinish, so the callback can start the next event on a
            // clean screen.
            eventAnime.RootObject.SetActive(false);

            onFinish?.Invoke();
        }

        #endregion
    }
}
