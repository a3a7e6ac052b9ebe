/*
 * Plays the opening map animation. It waits startWaitDuration, then zooms to phase 1 over
 * zoomDuration and polls each frame until the zoom ends. It then shows the character icon at phase
 * 1 and clears IsPlaying.
 */
using System.Collections;
using UnityEngine;
using Project.App.Common;
using Project.Common;
using Project.Scene;
using Project.UI;

namespace Project.App.ActionSelect
{
    public sealed class ActionSelectStartEvent : MonoBehaviour, IEvent
    {
        [SerializeField] private ActionSelectMapView mapView;
        [SerializeField] private float startWaitDuration = 0.5f; // 演出開始前待ち時間
        [SerializeField] private float zoomDuration = 1f; // ズームアニメーションの時間
        [SerializeField] private float mapZoomRate = 2;

        public bool IsPlaying { get; private set; }
        public GameObject RootObject => gameObject;

        public void Play()
        {
            IsPlaying = true;
            StartCoroutine(ProcEvent());
        }

        private IEnumerator ProcEvent()
        {
            yield return new WaitForSeconds(startWaitDuration);
            // The target phase is fixed at 1, so this event needs no Setup call, unlike the
            // phase-progress event.
            mapView.Zoom(1, zoomDuration, mapZoomRate);
            while (mapView.IsPlayingZoom)
                yield return null;
            mapView.SetActiveCharacterIcon(true, 1);
            IsPlaying = false;
        }
    }
}
