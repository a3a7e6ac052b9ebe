/*
 * Keeps one instantiated character prefab under a root transform and drives its entry animation.
 * ApplyCharacterID must run before ChangeFace, which forwards to the current prefab's face switch.
 */
using UnityEngine;
using Framework;
using Project.Common;

namespace Project.App.ChapterProgress
{
	/// <summary>
	/// キャラクター
	/// </summary>
	public sealed class Character : MonoBehaviour
	{
		[SerializeField]
		private Transform characterRoot;
		[SerializeField]
		private Animator animator;

		private CharacterPrefab character;

		/// <summary>
		/// True when the base layer is in a state tagged Loop, which callers poll after Enter.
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
		/// 移動開始
		/// </summary>
		public void Enter()
		{
			animator.SetTrigger("IsEntry");
		}

		/// <summary>
		/// ID適用
		/// </summary>
		/// <param name="id">キャラクターID</param>
		public void ApplyCharacterID(int id)
		{
			// Any previously spawned prefab is destroyed first, so repeated calls leave just one
			// character under the root.
			if (this.character != null)
			{
				GameObject.Destroy(this.character.gameObject);
			}

			var masterCharacterResource = SingletonMonoBehaviour<DataManager>.I.MasterCharacterResource.Get(id);

			var characterObj = GameObject.Instantiate(SingletonMonoBehaviour<AssetLoader>.I.GetAsset<GameObject>(masterCharacterResource.ChapterProgressCharacterRID), this.characterRoot);
			this.character = characterObj.GetComponent<CharacterPrefab>();
		}

		/// <summary>
		/// 表情切り替え
		/// </summary>
		/// <param name="type">表情タイプ</param>
		public void ChangeFace(CharacterPrefab.FaceType type)
		{
			this.character.ChangeFace(type);
		}
	}
}
