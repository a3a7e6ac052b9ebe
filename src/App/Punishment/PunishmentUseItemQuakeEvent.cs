/*
 * Shakes quakeTarget as an IEvent: Play starts the Quaker with the serialized magnitude and
 * duration, and its completion callback clears IsPlaying.
 */
using UnityEngine;
using Project.Component;
using Project.App.Common;
namespace Project.App.Punishment {
	public sealed class PunishmentUseItemQuakeEvent : MonoBehaviour, IEvent {

		[SerializeField] private Quaker quaker = null;
		[SerializeField] private Transform quakeTarget = null;
		[SerializeField] private float quakeDuration = 0f;
		[SerializeField] private float quakeMagnitude = 0f;
		public bool IsPlaying { get; private set; }
		public GameObject RootObject { get { return this.gameObject; } }


		public void Play() {
			IsPlaying = true;
			quaker.Quake(quakeMagnitude , quakeDuration , () => IsPlaying = false);
		}

		/// <summary>
		/// Copies the Quaker's value to the target position every late frame, even when no quake is
		/// running.
		/// </summary>
		private void LateUpdate() {
			quakeTarget.position = quaker.QuakeVal;
		}


	} // class PunishmentUseItemQuakeEvent

} // namespace Project.App.Punishment
