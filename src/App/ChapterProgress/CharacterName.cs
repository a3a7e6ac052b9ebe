/*
 * Shows a character's name and name plate and triggers their entry animation.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework;
using Project.Common;

namespace Project.App.ChapterProgress
{
	/// <summary>
	/// キャラクター名称
	/// </summary>
	public sealed class CharacterName : MonoBehaviour
	{
		[SerializeField]
		private Text nameText;
		[SerializeField]
		private Image plateImage;
		[SerializeField]
		private Animator animator;

		/// <summary>
		/// True once the base layer reaches a state tagged Loop.
		/// </summary>
		public bool IsIdle
		{
			get
			{
				var stateInfo = animator.GetCurrentAnimatorStateInfo(0);

				return stateInfo.tagHash == Animator.StringToHash("Loop");
			}
		}

		/// <summary>
		/// ID適用
		/// </summary>
		/// <param name="id">キャラクターID</param>
		public void ApplyCharacterID(int id)
		{
			var masterCharacter = SingletonMonoBehaviour<DataManager>.I.MasterCharacter.Get(id);
			// The name text comes from the character master's text ID, applied through TextManager
			// with the common font.
			SingletonMonoBehaviour<TextManager>.I.AttachText(nameText, masterCharacter.NameTextID, TextManager.FontType.Common);

			var masterCharacterResource = SingletonMonoBehaviour<DataManager>.I.MasterCharacterResource.Get(id);
			// The plate sprite is looked up from the resource master's chapter-progress name ID.
			this.plateImage.sprite = SingletonMonoBehaviour<AssetLoader>.I.GetSprite(masterCharacterResource.ChapterProgressNameRID);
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
