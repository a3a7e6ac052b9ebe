/*
 * Plays the punishment scene's one-shot events: each Play method may first place the event, then
 * starts ProcPlayEvent, which activates the event's root, calls Play, waits until the event's
 * IsPlaying turns false, hides it again and mirrors the run in this manager's IsPlaying.
 * Position-based events take canvas pixel coordinates divided by the CanvasScaler's
 * referencePixelsPerUnit. The slime event also takes a callback, registered before it starts.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Framework;
using Project.Data;
using Project.Common;
using Project.App.Common;
namespace Project.App.Punishment {

	public sealed class EventManager : MonoBehaviour {

		[SerializeField] private CanvasScaler canvasScaler = null;
		[SerializeField] private PunishmentStartCameraEvent startCameraEvent = null;
		[SerializeField] private PunishmentStartEvent startEvent = null;
		[SerializeField] private PunishmentFinishEvent finishEvent = null;
		[SerializeField] private PunishmentUseItemScreenEvent useCardIceEvent = null;
		[SerializeField] private PunishmentUseItemIconEvent useCardFeatherEvent = null;
		[SerializeField] private PunishmentUseItemIconEvent useCardHandEvent = null;
		[SerializeField] private PunishmentUseItemIconEvent useCardRollEvent = null;
		[SerializeField] private PunishmentUseItemScreenEvent useCardChemicalEvent = null;
		[SerializeField] private PunishmentUseItemQuakeEvent useCardBallEvent = null;
		[SerializeField] private PunishmentUseItemScreenEvent useCardSlimeEvent = null;
		/// <summary>
		/// Shared by all events: set true at the start of a run and false at its end, so with two
		/// overlapping runs the first to finish sets it false while the other still plays.
		/// </summary>
		public bool IsPlaying { get; private set; }



		/// <summary>
		/// Every event except startCameraEvent is hidden on load; ProcPlayEvent shows each one only
		/// while it runs.
		/// </summary>
		private void Awake() {
			startEvent.gameObject.SetActive(false);
			finishEvent.gameObject.SetActive(false);
			useCardIceEvent.gameObject.SetActive(false);
			useCardFeatherEvent.gameObject.SetActive(false);
			useCardHandEvent.gameObject.SetActive(false);
			useCardRollEvent.gameObject.SetActive(false);
			useCardChemicalEvent.gameObject.SetActive(false);
			useCardBallEvent.gameObject.SetActive(false);
			useCardSlimeEvent.gameObject.SetActive(false);
		}


		/// <summary>
		/// Initializing is separate from playing, so callers can prepare the camera event before
		/// PlayPunishmentStartCameraEvent.
		/// </summary>
		public void InitPunishmentStartCameraEvent() {
			startCameraEvent.Init();
		}

		public void PlayPunishmentStartCameraEvent() {
			StartCoroutine(ProcPlayEvent(startCameraEvent));
		}

		public void PlayPunishmentStartEvent() {
			StartCoroutine(ProcPlayEvent(startEvent));
		}
		public void PlayPunishmentFinishEvent() {
			StartCoroutine(ProcPlayEvent(finishEvent));
		}

		public void PlayUseCardIceEvent() {
			StartCoroutine(ProcPlayEvent(useCardIceEvent));
		}

		public void PlayUseCardFeatherEvent(Vector2 pos) {
			useCardFeatherEvent.transform.position = pos / canvasScaler.referencePixelsPerUnit;
			StartCoroutine(ProcPlayEvent(useCardFeatherEvent));
		}

		public void PlayUseCardHandEvent(Vector2 pos) {
			useCardHandEvent.transform.position = pos / canvasScaler.referencePixelsPerUnit;
			StartCoroutine(ProcPlayEvent(useCardHandEvent));
		}

		public void PlayUseCardRollEvent(Vector2 pos) {
			useCardRollEvent.transform.position = pos / canvasScaler.referencePixelsPerUnit;
			StartCoroutine(ProcPlayEvent(useCardRollEvent));
		}

		public void PlayUseCardChemicalEvent() {
			StartCoroutine(ProcPlayEvent(useCardChemicalEvent));
		}

		public void PlayUseCardBallEvent() {
			StartCoroutine(ProcPlayEvent(useCardBallEvent));
		}

		public void PlayUseCardSlimeEvent(Action action) {
			useCardSlimeEvent.RegisterEnabledSlimeMode(action);
			StartCoroutine(ProcPlayEvent(useCardSlimeEvent));
		}

		/// <summary>
		/// Public, so a caller can also yield on it directly instead of going through the Play
		/// methods; the event's IsPlaying is polled once per frame after Play.
		/// </summary>
		public IEnumerator ProcPlayEvent(IEvent playEvent) {
			IsPlaying = true;

			playEvent.RootObject.SetActive(true);
			playEvent.Play();
			while(playEvent.IsPlaying)
				yield return null;

			// Hiding the root after each run restores the state Awake set.
			playEvent.RootObject.SetActive(false);

			IsPlaying = false;
		}

	} // class EventManager

} // namespace Project.App.Punishment
