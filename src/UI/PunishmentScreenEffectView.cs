/*
 * Plays a screen effect by setting the IsEntry trigger on its Animator.
 */
using UnityEngine;
using Project.Data;
using Project.Common;

namespace Project.UI
{
	public sealed class PunishmentScreenEffectView : MonoBehaviour
	{
		[SerializeField] private Animator animator = default;

		/// <summary>
		/// フリータッチ実行時の演出再生
		/// </summary>
		public void PlayEffect()
		{
			animator.SetTrigger("IsEntry");
		}
	}
} //Project.UI
