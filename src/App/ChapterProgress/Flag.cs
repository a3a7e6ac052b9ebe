/*
 * Shows the player character's flag sprite, plays its entry animation, and can hide itself by
 * deactivating its GameObject.
 */
using UnityEngine;
using Framework;
using Project.Common;

namespace Project.App.ChapterProgress
{
	/// <summary>
	/// 旗
	/// </summary>
	public sealed class Flag : MonoBehaviour
	{
		[SerializeField]
		private SpriteRenderer flagSprite;
		[SerializeField]
		private Animator animator;

		public bool IsIdle
		{
			get
			{
				var stateInfo = animator.GetCurrentAnimatorStateInfo(0);

				// Both conditions must hold: the In-tagged state must have played to its end, so
				// this stays false during the entry animation.
				return (stateInfo.tagHash == Animator.StringToHash("In")) && (stateInfo.normalizedTime >= 1f);
			}
		}

		/// <summary>
		/// ID適用
		/// </summary>
		/// <param name="id">キャラクターID</param>
		public void ApplyCharacterID(int id)
		{
			var masterCharacterResource = SingletonMonoBehaviour<DataManager>.I.MasterCharacterResource.Get(id);
			// The sprite comes from the resource master's chapter-progress flag ID for that
			// character.
			this.flagSprite.sprite = SingletonMonoBehaviour<AssetLoader>.I.GetSprite(masterCharacterResource.ChapterProgressFlagRID);
		}

		/// <summary>
		/// 移動開始
		/// </summary>
		public void Enter()
		{
			animator.SetTrigger("IsEntry");
		}

		/// <summary>
		/// 非表示
		/// </summary>
		public void Hide()
		{
			this.gameObject.SetActive(false);
		}
	}
}
