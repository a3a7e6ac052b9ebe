/*
 * Tints the player and enemy background sprites with each character's chapter-progress background
 * color from master data. Both public methods share one private helper and differ only in which
 * renderer it targets.
 */
using UnityEngine;
using Framework;
using Project.Common;

namespace Project.App.ChapterProgress
{
	/// <summary>
	/// 背景
	/// </summary>
	public sealed class Bg : MonoBehaviour
	{
		[SerializeField]
		private SpriteRenderer playerBgSprite;
		[SerializeField]
		private SpriteRenderer enemyBgSprite;

		/// <summary>
		/// ID適用
		/// </summary>
		/// <param name="charaId">キャラクターID</param>
		public void ApplyPlayerCharacterID(int charaId)
		{
			ApplyCharacterID(charaId, playerBgSprite);
		}

		/// <summary>
		/// ID適用
		/// </summary>
		/// <param name="charaId">キャラクターID</param>
		public void ApplyEnemyCharacterID(int charaId)
		{
			ApplyCharacterID(charaId, enemyBgSprite);
		}

		/// <summary>
		/// ID適用
		/// </summary>
		/// <param name="charaId">キャラクターID</param>
		private void ApplyCharacterID(int charaId, SpriteRenderer sprite)
		{
			// The color code is parsed as an HTML color string. If parsing fails, the renderer
			// keeps whatever color it already had.
			if (ColorUtility.TryParseHtmlString(SingletonMonoBehaviour<DataManager>.I.MasterCharacterResource.Get(charaId).ChapterProgressBgColorCode, out Color color))
			{
				sprite.color = color;
			}
		}
	}
}
