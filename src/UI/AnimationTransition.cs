/*
 * Full-screen transition driven by an Animator. FadeOut loads and plays the slide-in sound,
 * activates the object, fires the fade-out trigger, and waits in ProcAnime for the animation to
 * settle before setting IsActive. FadeIn fires the opposite trigger, waits the same way, then
 * hides the object. Timing comes from the animation clips, not from the duration argument.
 */
using System.Collections;
using UnityEngine;
using Project.Common;
using Project.Db;
using Framework;

namespace Project.UI
{
	public sealed class AnimationTransition : MonoBehaviour, ITransition
	{
		[SerializeField] private Animator animator = null;


		public bool IsActive{ get; private set; }


		public IEnumerator FadeOut(float duration)
		{
			AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.SlideInTransition));
			// Polls the loader each frame until nothing is loading, so the sound is loaded before
			// it is played.
			while(AssetLoader.I.IsLoading)
			{
				yield return null;
			}
			SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.SlideInTransition));
			yield return null;

			this.gameObject.SetActive(true);
			this.animator.SetTrigger("IsFadeOut");

			yield return StartCoroutine(ProcAnime());

			this.IsActive = true;
		}


		public IEnumerator FadeIn(float duration)
		{
			this.animator.SetTrigger("IsFadeIn");

			yield return StartCoroutine(ProcAnime());
			
			// Hiding waits until the fade-in animation has settled, so the animation is seen in
			// full.
			this.gameObject.SetActive(false);

			this.IsActive = false;
		}


		public void SetActive(bool isActive)
		{
			this.IsActive = isActive;
			this.gameObject.SetActive(isActive);
		}


		private IEnumerator ProcAnime()
		{
			// 仮対応
			// レイアウトが崩れる問題の為
			yield return null;

			// どうしても再生できない時があるので
			// 確実に再生されるまで待つように
			while(true)
			{
				AnimatorStateInfo info = this.animator.GetCurrentAnimatorStateInfo(0);
				// The loop ends only when layer 0 is in a state tagged Idle and not
				// mid-transition; an animator that never reaches such a state keeps the coroutine
				// waiting.
				if(info.tagHash == Animator.StringToHash("Idle") && !this.animator.IsInTransition(0))
				{
					break;
				}
				yield return null;
			}
		}
	}
}
