/*
 * Shows the money amount and, on a change, plays an obtain animation during which an event text
 * counts from the old amount to the new one. The event text is colored by direction, the count
 * runs for the length of the animator's entry state, and an exit trigger follows. IsPlayAnimation
 * stays true until that exit state ends or is left.
 */
using System.Collections;
using System.Collections.Generic;
using Project.Common;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
	public sealed class ObtainMoneyView : BaseAnimationView<int>
	{
		[SerializeField]
		private Text moneyText = default;
		
		[SerializeField]
		private Text eventMoneyText = default;

		[SerializeField]
		private Color addColor = Color.green;

		[SerializeField]
		private Color subColor = Color.red;
		
		[SerializeField]
		private GameObject blackOutObject = default;

		private Coroutine moneyAnimeCoroutine = null;

		public bool IsPlayAnimation { get; private set; } = false;

		public override void ApplyParam(int param)
		{
			this.moneyText.text = param.ToString();
			this.eventMoneyText.text = this.moneyText.text;
		}

		public void PlayChangeMoney(int before, int after)
		{
			if (this.moneyAnimeCoroutine != null)
				this.StopCoroutine(this.moneyAnimeCoroutine);

			// Gains use addColor, losses subColor, and no change takes the main text's color.
			if (before < after)
			{
				this.eventMoneyText.color = this.addColor;
			}
			else if (before > after)
			{
				this.eventMoneyText.color = this.subColor;
			}
			else
			{
				this.eventMoneyText.color = this.moneyText.color;
			}

			this.moneyAnimeCoroutine = this.StartCoroutine(this.ProcChangeMoneyAnime(before, after));
		}

		private IEnumerator ProcChangeMoneyAnime(int before, int after)
		{
			this.IsPlayAnimation = true;

			this.animator.SetTrigger("IsEntry");
			// Updating with zero time applies the trigger now, so the state info read below is the
			// entry state and its length can time the count.
			this.animator.Update(0f);

			// SE再生
			SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.GetMoney));
			
			var obtainAnimationState = this.animator.GetCurrentAnimatorStateInfo(0);
			float elapsed = 0;
			while (elapsed < obtainAnimationState.length)
			{
				elapsed += Time.unscaledDeltaTime;
				float rate = (elapsed / obtainAnimationState.length);
				// Going from 100 to 200 over a 0.5 s state, 0.25 s in shows 150; Lerp clamps once
				// elapsed passes the end.
				this.eventMoneyText.text = ((int)(Mathf.Lerp(before, after, rate))).ToString();

				yield return null;	
			}

			this.moneyText.text = after.ToString();
			this.eventMoneyText.text = after.ToString();
		
			this.animator.SetTrigger("IsFinish");
			
			
			yield return null;

			int animTag = this.animator.GetCurrentAnimatorStateInfo(0).tagHash;
			while (true)
			{
				var state = this.animator.GetCurrentAnimatorStateInfo(0);
				
				if (state.normalizedTime >= 1 || state.tagHash != animTag)
					break;

				yield return null;
			}

			this.IsPlayAnimation = false;
		}
		
		public void SetActiveBlackOut(bool isBlackOut)
		{
			blackOutObject.SetActive(isBlackOut);
		}
	}
}
