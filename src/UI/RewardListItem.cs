/*
 * One reward card. ApplyParam fills the icon, the count and the message, and ApplyID tags the
 * button with an id. PlayFadeIn starts the entry animation and sound, and IsPlaying stays true
 * until the animation ends so callers can wait on it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using Framework;

using Project.Common;
using Project.Db;


namespace Project.UI
{
	public sealed class RewardListItem : MonoBehaviour
	{
		#region Field inspector
		[SerializeField] private Image iconImage = null;

		[SerializeField] private Text numText = null;
		
		[SerializeField] private Text messageText = null;

		[SerializeField] private Animator animator = null;

		[SerializeField] private SelectableButton button = null;
		#endregion Field inspector


		#region Property
		
		public SelectableButton Button{
			get{ return button; }
		}


		public bool IsPlaying{ get; private set; }
		#endregion Property


		#region Method
		
		public void ApplyParam(Sprite iconSprite, string message, int num)
		{
			this.iconImage.sprite = iconSprite;
			this.iconImage.SetNativeSize();
			// A count of zero or less shows no text; 3 shows "x3".
			this.numText.text = num > 0 ? string.Format("x{0}", num) : "";
			TextManager.I.AttachText(this.messageText, message, TextManager.FontType.Common);
		}


		public void ApplyID(int id)
		{
			this.button.id = id;
		}


		/// <summary>
		/// 入場アニメーションを再生する
		/// </summary>
		public void PlayFadeIn()
		{
			this.StartCoroutine(this.ProcFadeInAnime());
		}
		#endregion Method


		private IEnumerator ProcFadeInAnime()
		{
			this.IsPlaying = true;
			this.animator.SetTrigger("IsEntry");
			// Waits one frame so the Animator has acted on the trigger before its state is read.
			yield return null;

			SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1));

			// The entry state's tag is captured here. The loop ends when that state has played
			// once through (normalizedTime at least 1) or the animator has moved to a state with
			// another tag.
			int animTag = this.animator.GetCurrentAnimatorStateInfo(0).tagHash;
			while(true)
			{
				AnimatorStateInfo info = this.animator.GetCurrentAnimatorStateInfo(0);
				if(info.normalizedTime >= 1.0f || animTag != info.tagHash)
				{
					break;
				}
				yield return null;
			}
			this.IsPlaying = false;
		}
	}
}
