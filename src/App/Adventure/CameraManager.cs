/*
 * Drives camera presentation: orthographic size, sepia and vignette fades, and shake. Each fade is
 * a coroutine that lerps the effect's Rate over a duration, and starting a new fade of the same
 * kind first stops the previous one, so only one coroutine writes each Rate. Shake is handed to
 * the quaker, whose offset is copied onto the camera transform every LateUpdate. IsPlaying is one
 * flag: it is set when a fade or shake starts and cleared when any of them finishes or the shake
 * is stopped.
 */
using System.Collections;
using UnityEngine;

namespace Project.App.Adventure
{
    /// <summary>
    /// カメラ演出の管理
    /// </summary>
    public sealed class CameraManager : MonoBehaviour
    {
        [SerializeField]
        private Camera targetCamera = default;

        [SerializeField]
        private Transform cameraTrans = default;

        /// <summary>
        /// セピア
        /// </summary>
        [SerializeField]
        private SepiaEffect sepiaEffect = default;

        /// <summary>
        /// ベネットレンズ
        /// </summary>
        [SerializeField]
        private VignetteEffect vignetteEffect = default;

        /// <summary>
        /// カメラ振動
        /// </summary>
        [SerializeField]
        private Project.Component.Quaker quaker = default;

        /// <summary>
        /// 動作中
        /// </summary>
        public bool IsPlaying { get; private set; }

        Coroutine sepiaCoroutine;
        Coroutine lenzCoroutine;

        /// <summary>
        /// Runs after all Update calls, so the quaker's offset for this frame is final. The camera
        /// transform's local position is overwritten every frame, so any other offset put on it is
        /// lost.
        /// </summary>
        private void LateUpdate()
        {
            cameraTrans.localPosition = quaker.QuakeVal;
        }

        /// <summary>
        /// カメラサイズの設定
        /// </summary>
        public void SetCameraSize(float size)
        {
            targetCamera.orthographicSize = size;
        }

        /// <summary>
        /// セピア色の設定
        /// </summary>
        public void SetActiveSepia(bool isActive, float duration)
        {
            // Stopping the running fade first keeps a single sepia coroutine. The new fade starts
            // from a fixed endpoint (0 when enabling, 1 when disabling), not from the current
            // Rate, so the Rate can jump when a fade is restarted.
            if (sepiaCoroutine != null)
                StopCoroutine(sepiaCoroutine);

            sepiaCoroutine = StartCoroutine(ProcSepiaFade((isActive ? 0 : 1), (isActive ? 1 : 0), duration));
        }

        /// <summary>
        /// ベネットレンズの設定
        /// </summary>
        public void SetActivateLenz(bool isActive, float duration)
        {
            if (lenzCoroutine != null)
                StopCoroutine(lenzCoroutine);

            lenzCoroutine = StartCoroutine(ProcLenzFade((isActive ? 0 : 1), (isActive ? 1 : 0), duration));
        }

        /// <summary>
        /// カメラ振動
        /// </summary>
        public void Quake(float magnitude, float duration)
        {
            IsPlaying = true;
            // The completion callback is what clears IsPlaying after the shake ends.
            quaker.Quake(magnitude, duration, () => IsPlaying = false);
        }

        /// <summary>
        /// カメラ振動
        /// </summary>
        public void StopQuake()
        {
            IsPlaying = false;
            quaker.Stop();
        }


        /// <summary>
        /// With a duration of 0 or less the loop never runs and Rate is set straight to the target.
        /// Otherwise t = elapsed / duration, e.g. 0.5 after half the time, and Mathf.Lerp clamps t,
        /// so an overshooting last frame gives the target.
        /// </summary>
        IEnumerator ProcSepiaFade(float from, float to, float duration)
        {
            IsPlaying = true;
            var elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                var t = elapsed / duration;

                sepiaEffect.Rate = Mathf.Lerp(from, to, t);
                yield return null;
            }

            sepiaEffect.Rate = to;
            // Clearing the handle lets SetActiveSepia skip StopCoroutine for a fade that has
            // already ended.
            sepiaCoroutine = null;
            IsPlaying = false;
        }

        IEnumerator ProcLenzFade(float from, float to, float duration)
        {
            IsPlaying = true;
            var elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                var t = elapsed / duration;

                vignetteEffect.Rate = Mathf.Lerp(from, to, t);
                yield return null;
            }

            vignetteEffect.Rate = to;
            lenzCoroutine = null;
            IsPlaying = false;
        }
    }
}
