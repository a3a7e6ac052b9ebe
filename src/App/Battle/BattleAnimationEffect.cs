/*
 * Destroys the GameObject this component is on once OnFinishAnimation is invoked.
 */
using UnityEngine;

namespace Project.App.Battle
{
	/// <summary>
	/// 古いエフェクト専用のエフェクト
	/// </summary>
	public sealed class BattleAnimationEffect : MonoBehaviour
	{
		private void OnFinishAnimation()
		{
			Destroy(gameObject);
		}
	}
}
