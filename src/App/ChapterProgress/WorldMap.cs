/*
 * Animates the world map's entry and sideways moves, tints each country sprite by the character
 * that holds it, and maps character IDs to flag anchor points.
 */
using UnityEngine;
using Framework;
using Project.Common;

namespace Project.App.ChapterProgress
{
	/// <summary>
	/// ワールドマップ
	/// </summary>
	public sealed class WorldMap : MonoBehaviour
	{
		[SerializeField]
		private Animator animator;
		[SerializeField]
		private SpriteRenderer[] countrySpriteList;
		[SerializeField]
		private Transform[] flagPointList;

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
		/// <param name="isRight">右側から入ってくるならtrue</param>
		public void Enter(bool isRight = false)
		{
			// EntryType is set before the trigger so the transition can read it: 1 for an entry
			// from the right, 0 otherwise.
			animator.SetInteger("EntryType", isRight ? 1 : 0);
			animator.SetTrigger("IsEntry");
		}

		/// <summary>
		/// 移動開始
		/// </summary>
		public void MoveToRight()
		{
			animator.SetTrigger("IsMoveToRight");
		}

		/// <summary>
		/// 移動開始
		/// </summary>
		public void MoveToLeft()
		{
			animator.SetTrigger("IsMoveToLeft");
		}

		/// <summary>
		/// 移動開始
		/// </summary>
		public void MoveToCenter()
		{
			animator.SetTrigger("IsMoveToCenter");
		}

		/// <summary>
		/// 国カラー更新
		/// </summary>
		/// <param name="countryIdx">国index</param>
		/// <param name="charaId">キャラIDあるなら正数</param>
		public void UpdateCountryColor(int countryIdx, int charaId)
		{
			var color = Color.white;
			// A charaId of zero or below, or a color code that fails to parse, leaves the country
			// white. For example, UpdateCountryColor(2, 0) whitens the third sprite.
			if ((0 < charaId) && ColorUtility.TryParseHtmlString(SingletonMonoBehaviour<DataManager>.I.MasterCharacterResource.Get(charaId).ChapterProgressBgColorCode, out Color tmpColor))
			{
				color = tmpColor;
			}
			this.countrySpriteList[countryIdx].color = color;
		}

		/// <summary>
		/// 旗ポイント
		/// </summary>
		public Transform GetFlagPoint(int charaId)
		{
			// IDs are 1-based: character ID 1 maps to element 0, so the array must hold one point
			// per ID, in order.
			return this.flagPointList[charaId - 1];
		}
	}
}
