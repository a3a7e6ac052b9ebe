/*
 * Tweens the camera size from initCameraSize to endCameraSize over duration seconds. Init snaps to
 * the start size and belongs before Play. Play runs a coroutine that keeps IsPlaying true while
 * the tween runs.
 */
using System.Collections;
using Project.App.Adventure;
using Project.App.Common;
using UnityEngine;

namespace Project.App.Punishment
{
    public sealed class PunishmentStartCameraEvent : MonoBehaviour, IEvent
    {
        [SerializeField]
        private CameraManager cameraManager = default;

        [SerializeField]
        private float duration = 3.0f;

        [SerializeField]
        private float initCameraSize = 5.4f;

        [SerializeField]
        private float endCameraSize = 5.4f;

        public bool IsPlaying { get; private set; } = false;

        public GameObject RootObject => gameObject;

        public void Init()
        {
            cameraManager.SetCameraSize(initCameraSize);
        }

        public void Play()
        {
            StartCoroutine(ProcAnimation());
        }

        private IEnumerator ProcAnimation()
        {
            IsPlaying = true;

            var elapsed = 0.0f;

            // Linear in time: with duration 3 and 1.5 seconds elapsed the size is halfway. Lerp
            // clamps, so the last frame lands on the end size. A duration of 0 or less skips the
            // loop, leaving only the final set.
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                cameraManager.SetCameraSize(Mathf.Lerp(initCameraSize, endCameraSize, elapsed / duration));

                yield return null;
            }

            cameraManager.SetCameraSize(endCameraSize);

            IsPlaying = false;
        }
    }
}
