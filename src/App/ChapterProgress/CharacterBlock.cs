/*
 * Wraps an animator for a character block, exposing an exit trigger and two polled state checks.
 */
using UnityEngine;
using Framework;
using Project.Common;

namespace Project.App.ChapterProgress
{
	/// <summary>
	/// キャラクターブロック
	/// </summary>
	public sealed class CharacterBlock : MonoBehaviour
	{
		[SerializeField]
		private Animator animator;

		public bool IsIdle
		{
			get
			{
				var stateInfo = animator.GetCurrentAnimatorStateInfo(0);

				// Idle here means a state tagged Init, not Loop as in the other chapter-progress
				// parts.
				return stateInfo.tagHash == Animator.StringToHash("Init");
			}
		}

		public bool IsExited
		{
			get
			{
				var stateInfo = animator.GetCurrentAnimatorStateInfo(0);
				if (stateInfo.tagHash != Animator.StringToHash("Out"))
				{
					return false;
				}

				// Counts as exited only once the Out-tagged state has played through at least one
				// full cycle.
				return stateInfo.normalizedTime >= 1f;
			}
		}

		/// <summary>
		/// 移動開始
		/// </summary>
		public void Exit()
		{
			animator.SetTrigger("IsOut");
		}

		/// <summary>
		/// アクティブ化
		/// </summary>
		public void SetActive(bool isActive)
		{
			this.gameObject.SetActive(isActive);
		}
	}
}
