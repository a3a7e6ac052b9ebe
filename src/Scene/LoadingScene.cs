/*
 * Shows the loading and saving indicators as a sub-scene. OnLoad waits loadTime seconds of real
 * time. PlaySaving shows the saving object for saveTime seconds and keeps IsSaving true meanwhile.
 * StartLoading and EndLoading turn the loading object on and off directly.
 */
using UnityEngine;
using Framework;
using System.Collections;

namespace Project.Scene
{
    /// <summary>
    /// ロードシーン
    /// </summary>
    public sealed class LoadingScene : SubScene, ILoading
    {
        public override BaseScene.SceneID ID => SceneID.Loading;
        /// <summary>
        /// ConfigScene polls this flag and waits while it is true before fading back in.
        /// </summary>
        public bool IsSaving { get; private set; }

        [SerializeField] private float loadTime = 0.5f;
        [SerializeField] private float saveTime = 0.5f;

        [SerializeField] private GameObject savingObj = default;
        [SerializeField] private GameObject loadingObj = default;

        /// <summary>
        /// Both indicators start hidden.
        /// </summary>
        protected override void OnAwake()
        {
            savingObj.SetActive(false);
            loadingObj.SetActive(false);
        }

        public override IEnumerator OnLoad()
        {
            // WaitForSecondsRealtime keeps counting even when Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(loadTime);
        }

        /// <summary>
        /// セーブアニメーション再生
        /// </summary>
        public void PlaySaving()
        {
            // IsSaving is set before the coroutine starts, so a caller checking it right after
            // PlaySaving already sees true. If it is called again while a save animation runs, a
            // second coroutine starts, and whichever finishes first hides the object and clears
            // the flag.
            IsSaving = true;

            StartCoroutine(ProcSavingAnime());
        }

        private IEnumerator ProcSavingAnime()
        {
            savingObj.SetActive(true);

            yield return new WaitForSecondsRealtime(saveTime);

            savingObj.SetActive(false);

            IsSaving = false;
        }

        /// <summary>
        /// ローディングアニメーション再生
        /// </summary>
        public void StartLoading()
        {
            loadingObj.SetActive(true);
        }

        /// <summary>
        /// ローディングアニメーションを終了させる
        /// </summary>
        public void EndLoading()
        {
            loadingObj.SetActive(false);
        }
    }
}
