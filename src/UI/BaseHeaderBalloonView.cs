/*
 * Plays a header balloon's entry or exit animation on its animator and calls back when it ends.
 * Only the entry path lets the subclass recolor its effect text first, and IsPlayingAnime stays
 * true until the callback has returned.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Project.UI
{
	public abstract class BaseHeaderBalloonView : MonoBehaviour
	{
		[SerializeField]
		private Animator animator = default;

		[SerializeField]
		protected Color addColor = Color.green;
		
		[SerializeField]
		protected Color subColor = Color.red;

		public bool IsPlayingAnime { get; private set; } = false;

		public void PlayBalloonBeforeAnime(bool isAdd, System.Action onFinish)
		{
			this.ChangeEffectTextColor(isAdd);
			this.StartCoroutine(this.ProcBalloonAnime("IsEntry", onFinish));
		}

		public void PlayBalloonAfterAnime(System.Action onFinish)
		{
			this.StartCoroutine(this.ProcBalloonAnime("IsFinish", onFinish));
		}

		private IEnumerator ProcBalloonAnime(string triggerName, System.Action onFinish)
		{
			this.IsPlayingAnime = true;

			this.animator.SetTrigger(triggerName);
			// Waiting one frame lets the trigger take effect, so the tag read next belongs to the
			// triggered state; the loop ends when that state completes or a state with another tag
			// takes over.
			yield return null;

			int animTag = this.animator.GetCurrentAnimatorStateInfo(0).tagHash;
			while (true)
			{
				var state = this.animator.GetCurrentAnimatorStateInfo(0);

				if (state.normalizedTime >= 1 || state.tagHash != animTag)
					break;

				yield return null;
			}

			onFinish?.Invoke();
			this.IsPlayingAnime = false;
		}

		protected abstract void ChangeEffectTextColor(bool isAdd);
	}
}
