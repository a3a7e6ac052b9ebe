/*
 * Triggers the duel entry animation and reports idle once the base layer reaches a state tagged
 * Loop.
 */
using UnityEngine;

namespace Project.App.ChapterProgress
{
	/// <summary>
	/// デュエル
	/// </summary>
	public sealed class Duel : MonoBehaviour
	{
		[SerializeField]
		private Animator animator;

		public bool IsIdle
		{
			get
			{
				var stateInfo = animator.GetCurrentAnimatorStateInfo(0);

				return stateInfo.tagHash == Animator.StringToHash("Loop");
			}
		}

		/// <summary>
		/// 移動開始
		/// </summary>
		public void Enter()
		{
			animator.SetTrigger("IsEntry");
		}
	}
}
