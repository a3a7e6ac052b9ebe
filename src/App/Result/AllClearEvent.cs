/*
 * Plays the chapter all-clear presentation as a coroutine. Play resets the state, hides the OK
 * button and the event body, and starts ProcEvent. ProcEvent fades the BGM and the screen, shows
 * the text sprite for the configured language, and waits until layer 0 of the animator reaches a
 * state tagged "Loop". It then shows the OK button, fires the wait-input callback and polls each
 * frame until ClickOkButton sets the click flag. IsPlaying stays true until the finish callback
 * has run, so a caller can poll it.
 */
using System;
using System.Collections;
using Framework;
using UnityEngine;
using UnityEngine.UI;
using Project.Common;
using Project.Db;

namespace Project.App.Result
{
    /// <summary>
    /// チャプターを全てクリアした際の演出用クラス
    /// </summary>
    public sealed class AllClearEvent : MonoBehaviour, Project.App.Common.IEvent
    {
        #region SerializeField

        [SerializeField] private SingleColorTransition transition = null;
        [SerializeField] private GameObject eventObj = null;
        [SerializeField] private Animator animator = null;
        [SerializeField] private Button okButton = null;
        [SerializeField] private SpriteRenderer textSprite = null;
        [SerializeField] private Project.Component.LanguageSprite textLanguageSprite = null;

        #endregion

        #region 定数

        /// <summary>ジングル鳴らしてから、OKボタンを押せるようになるまでの待ち時間</summary>
        [SerializeField] private float jingleWaitDuration = 1.0f;

        /// <summary>ジングル鳴らしてから、フェードアウトするまでの待ち時間</summary>
        [SerializeField] private float fadeOutAfterWaitDuration = 0.8f;

        #endregion

        #region 変数

        /// <summary>
        /// Only ClickOkButton sets this; the listener added by OnClickOkButton does not, so the
        /// coroutine waits until something calls ClickOkButton.
        /// </summary>
        private bool isClickOk;
        private Action onWaitInput;
        private Action onFinishEvent;

        #endregion

        #region プロパティ

        public bool IsPlaying { get; private set; }

        public GameObject RootObject => gameObject;

        #endregion

        #region 公開メソッド

        public void Play()
        {
            // Cleared on each Play so a replay waits for a new click instead of ending on the
            // previous one.
            isClickOk = false;
            IsPlaying = true;

            // The button stays hidden until the animation has looped and the jingle wait has
            // passed, so it cannot be pressed early.
            okButton.gameObject.SetActive(false);
            RootObject.SetActive(true);
            eventObj.SetActive(false);

            StartCoroutine(ProcEvent());
        }

        private IEnumerator ProcEvent()
        {
            // BGMをスモールフェードアウト.
            SoundManager.I.FadeOutBgm(0.5f);
            
            // フェードアウト.
            yield return StartCoroutine(transition.FadeOut(0.5f));

            // 最初の余韻.
            yield return new WaitForSeconds(fadeOutAfterWaitDuration);

            // The sprite is chosen before eventObj is shown, so the first visible frame already
            // has the text for the configured language.
            textSprite.sprite = textLanguageSprite.GetSprite(DataManager.I.Cache.Config.System.LanguageType);

            eventObj.SetActive(true);

            // アニメーションが完了（ループ待機状態に移行する）まで待機する
            while (animator.GetCurrentAnimatorStateInfo(0).tagHash != Animator.StringToHash("Loop"))
            {
                // Polls once per frame; if no state tagged "Loop" is ever reached on layer 0, the
                // event never reaches the input wait.
                yield return null;
            }

            yield return new WaitForSeconds(jingleWaitDuration);

            okButton.gameObject.SetActive(true);

            // 入力待ちに移行した際に呼ばれるコールバックを呼び出す
            onWaitInput?.Invoke();

            // 入力を待機する
            while (!isClickOk)
            {
                yield return null;
            }

            onFinishEvent?.Invoke();

            // Cleared only after the finish callback, so a poller sees the event as still playing
            // while that callback runs.
            IsPlaying = false;
        }

        #endregion

        #region 公開メソッド

        public void OnClickOkButton(Action action)
        {
            // Each call adds another listener without removing earlier ones, and a null action is
            // tolerated by the null check.
            okButton.onClick.AddListener(() => { action?.Invoke(); });
        }

        /// <summary>
        /// 外部でokボタンが押された際に呼び出す
        /// </summary>
        public void ClickOkButton()
        {
            isClickOk = true;
        }

        public void OnWaitInput(Action action)
        {
            onWaitInput = action;
        }

        public void OnFinishEvent(Action action)
        {
            onFinishEvent = action;
        }

        /// <summary>全員ラストアニメ再生時にジングルを再生</summary>
        private void OnPlayJingle()
        {
            // Plays the all-clear jingle as a one-shot sound effect taken from the sound master
            // table.
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterAllClearJingle));
        }

        #endregion
    }
}
