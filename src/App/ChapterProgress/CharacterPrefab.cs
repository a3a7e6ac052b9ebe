/*
 * Switches which of three face objects is shown on a character prefab.
 */
using UnityEngine;

namespace Project.App.ChapterProgress
{
	/// <summary>
	/// キャラクターのプレファブ
	/// </summary>
	public sealed class CharacterPrefab : MonoBehaviour
	{
		/// <summary>
		/// 表情タイプ
		/// </summary>
		public enum FaceType
		{
			None = 0,
			Angry,
			Fun,
			Joy,
		}

		[SerializeField]
		private GameObject angryFaceObj;
		[SerializeField]
		private GameObject funFaceObj;
		[SerializeField]
		private GameObject joyFaceObj;

		private void Awake()
		{
			// Starting with None hides all three faces until a caller picks one.
			ChangeFace(FaceType.None);
		}

		/// <summary>
		/// 表情切り替え
		/// </summary>
		/// <param name="type">表情タイプ</param>
		public void ChangeFace(FaceType type)
		{
			// Each object is active only when its type matches: one face shows for Angry, Fun or
			// Joy, and none for None.
			this.angryFaceObj.SetActive(type == FaceType.Angry);
			this.funFaceObj.SetActive(type == FaceType.Fun);
			this.joyFaceObj.SetActive(type == FaceType.Joy);
		}
	}
}
