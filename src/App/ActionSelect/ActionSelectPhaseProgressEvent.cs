/*
 * Animates the map as play advances from one phase to the next. Setup must run before Play. It
 * stores the phase numbers, zooms the map to the start phase with zero duration and shows the
 * character icon there. Play starts a coroutine that marks the start phase finished and animates
 * the zoom to the next phase, waiting until the zoom ends. It then draws the connecting line over
 * mapLineDuration and moves the selected, past and character icons to the next phase. IsPlaying
 * stays true until the last icon change, so callers can poll it to learn when the event is over.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Framework;
using Project.Common;
using Project.Scene;
using Project.UI;
using Project.Db;
using Project.App.Common;

namespace Project.App.ActionSelect
{
    public sealed class ActionSelectPhaseProgressEvent : MonoBehaviour, IEvent
    {
        [SerializeField] private ActionSelectMapView mapView;
        [SerializeField] private float startWaitDuration = 0.5f; // 演出開始前待ち時間
        [SerializeField] private float startPhaseIconChangeWaitDuration = 0.5f; // スタート地点が済み側アイコンに切り替わる前の待ち時間
        [SerializeField] private float mapZoomRate = 2;
        [SerializeField] private float mapMoveDuration = 1; // マップ移動にかける時間
        [SerializeField] private float mapLineDuration = 0.5f; // ライン描画にかける時間

        /// <summary>
        /// Written by Setup and only read by the coroutine, so calling Setup during playback would
        /// change the phases mid-animation.
        /// </summary>
        private int startPhase;
        private int nextPhase;
        private bool isFinalPhase;

        public GameObject RootObject => gameObject;
        public bool IsPlaying { get; private set; }

        public void Setup(int startPhase, int nextPhase, bool isFinalPhase)
        {
            this.startPhase = startPhase;
            this.nextPhase = nextPhase;
            this.isFinalPhase = isFinalPhase;
            // A duration of 0 places the view at the start phase before the animated zoom in
            // ProcEvent.
            mapView.Zoom(startPhase, 0, mapZoomRate);
            mapView.SetActiveCharacterIcon(true, startPhase);
        }

        public void Play()
        {
            // Set before the coroutine starts, so a caller polling in the same frame already sees
            // the event as running.
            IsPlaying = true;
            StartCoroutine(ProcEvent());
        }

        private IEnumerator ProcEvent()
        {
            yield return new WaitForSeconds(startWaitDuration);
            mapView.ChangeFinishedStateMapIcon(startPhase);
            yield return new WaitForSeconds(startPhaseIconChangeWaitDuration);
            mapView.Zoom(nextPhase, mapMoveDuration, mapZoomRate);
            // Polls once per frame until the map view reports that the zoom has ended.
            while (mapView.IsPlayingZoom)
                yield return null;

            // SE
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.MoveForwardSpace));

            // The line progress is elapsed / mapLineDuration. With a 0.5 s duration and 0.1 s
            // frames the calls get 0.2, 0.4, 0.6, 0.8, 1.0.
            var elapsed = 0f;
            while (elapsed < mapLineDuration)
            {
                elapsed += Time.deltaTime;
                mapView.ExtendsLine(startPhase, elapsed / mapLineDuration);
                yield return null;
            }

            // Ensures the line ends fully drawn even when the loop body never runs, as with a zero
            // duration.
            mapView.ExtendsLine(startPhase, 1);
            mapView.BlinkMapIcon(nextPhase);
            // 点滅WFS
            yield return new WaitForSeconds(0.15f);
            mapView.ChangeSelectedStataMapIcon(nextPhase);
            // The past icon goes on the phase just before nextPhase; this is startPhase when the
            // phases are consecutive.
            mapView.SetActivePastIcon(true, nextPhase - 1);
            mapView.SetActiveCharacterIcon(false, nextPhase);
            mapView.SetActiveCharacterIcon(true, nextPhase);

            // The boss-side icon appears only when Setup marked this transition as the final
            // phase.
            if (isFinalPhase)
                mapView.SetActiveBossSideIcon(true);

            IsPlaying = false;
        }
    }
}
