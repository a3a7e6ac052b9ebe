/*
 * Runs the title animation as an event. Play marks it as playing, shows the logo sprite for the
 * configured language, and starts a coroutine. That coroutine fires the entry trigger and polls
 * the Animator until a state tagged Finish is reached. Skip sends the finish trigger, and
 * animation events play a sound effect and the title-call voice callback, which fires at most once
 * per instance.
 */
using System.Collections;
using Project.App.Common;
using Project.Common;
using Project.Component;
using Project.Db;
using UnityEngine;

namespace Project.App.Title
{
    /// <summary>
    /// タイトルイベント
    /// </summary>
    public sealed class TitleEvent : MonoBehaviour, IEvent
    {
        // アニメーター
        [SerializeField] private Animator animator = null;

        // ロゴスプライト
        [SerializeField] private SpriteRenderer logoSprite = null;

        // ロゴスプライト(言語対応)
        [SerializeField] private LanguageSprite logoLanguageSprite = null;


        /// <summary>
        /// 再生中
        /// </summary>
        public bool IsPlaying { get; private set; } = false;

        /// <summary>
        /// Set on the first title-call attempt, and nothing here resets it, so a later Play or Skip
        /// will not call the callback again.
        /// </summary>
        private bool isPlayedVoice = false;


        /// <summary>
        /// ルートオブジェクト
        /// </summary>
        public GameObject RootObject => gameObject;

        // タイトル呼出ボイスのコールバック
        private System.Action onPlayTitleCall = null;


        /// <summary>
        /// 再生
        /// </summary>
        public void Play()
        {
            IsPlaying = true;

            ChangeLanguage();

            StartCoroutine(ProcEvent());
        }

        /// <summary>
        /// イベント処理
        /// </summary>
        private IEnumerator ProcEvent()
        {
            animator.SetTrigger("IsEntry");

            // Wait for the trigger to be applied and for the animator to leave the previous state.
            yield return null;
            while (animator.IsInTransition(0))
                yield return null;

            while (true)
            {
                // Only layer 0 is checked, and IsPlaying stays true until a state tagged Finish
                // becomes current, so an animator that never reaches one keeps it true.
                if (animator.GetCurrentAnimatorStateInfo(0).tagHash
                    == Animator.StringToHash("Finish"))
                    break;
                
                yield return null;
            }
            
            IsPlaying = false;
        }

        /// <summary>
        /// スキップ
        /// </summary>
        public void Skip()
        {
            animator.SetTrigger("IsFinish");
            
            // Calling the voice handler here means the title call still happens when its animation
            // event is skipped past, and the flag keeps it to one call.
            OnPlayTitleCallVoice();
        }

        /// <summary>
        /// 言語変更
        /// </summary>
        public void ChangeLanguage()
        {
            logoSprite.sprite = logoLanguageSprite.GetSprite(DataManager.I.Cache.Config.System.LanguageType);
        }

        #region アニメーションイベント

        /// <summary>
        /// SE再生(アニメーションイベント)
        /// </summary>
        private void OnPlaySE()
        {
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterVS));
        }

        /// <summary>
        /// ボイス再生(アニメーションイベント)
        /// </summary>
        void OnPlayTitleCallVoice()
        {
            if (isPlayedVoice)
                return;

            // The flag is set before the null check, so if no callback is registered when this
            // first runs, the title call is lost for good.
            isPlayedVoice = true;
            onPlayTitleCall?.Invoke();
        }

        #endregion //アニメーションイベント
        
        
        /// <summary>
        /// ボイス再生時のコールバックを設定
        /// </summary>
        public void OnPlayVoice(System.Action action)
        {
            // Replaces any earlier callback; it has to be set before the animation event or Skip
            // first runs.
            onPlayTitleCall = action;
        }
    }
}
