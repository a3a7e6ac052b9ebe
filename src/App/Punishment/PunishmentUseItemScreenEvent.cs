/*
 * Runs an Animator-driven screen event: Play fires the isEntry trigger and polls each frame until
 * layer 0's current state carries the Finish tag, then clears IsPlaying.
 */
using System;
using System.Collections;
using UnityEngine;
using Framework;
using Project.App.Common;
namespace Project.App.Punishment {
	public sealed class PunishmentUseItemScreenEvent : MonoBehaviour, IEvent {

		[SerializeField] private Animator animator = null;
		private Action onEnabledSlimeMode;
		public bool IsPlaying { get; private set; }
		public GameObject RootObject { get { return this.gameObject; } }


		public void Play() {
			StartCoroutine(ProcAnimation());
		}

		IEnumerator ProcAnimation() {
			IsPlaying = true;

			animator.SetTrigger("isEntry");
			// Waits one frame so the trigger can take effect before the state tag is first
			// checked.
			yield return null;

			int finishTag = Animator.StringToHash("Finish");
			while(true) {
				if(animator.GetCurrentAnimatorStateInfo(0).tagHash == finishTag)
					break;
				yield return null;
			}
			IsPlaying = false;
		}

		public void RegisterEnabledSlimeMode(Action action) { onEnabledSlimeMode = action; }

		/// <summary>
		/// Invokes the callback set by RegisterEnabledSlimeMode, if any.
		/// </summary>
		private void OnEnabledSlimeMode() {
			onEnabledSlimeMode?.Invoke();
		}

	} // class PunishmentUseItemScreenEvent

} // namespace Project.App.Punishment
