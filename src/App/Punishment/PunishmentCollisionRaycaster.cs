/*
 * Finds the tagged body part at a world position by casting a ray forward along Z from a fixed
 * depth.
 */
using UnityEngine;

using Project.Data;

namespace Project.App.Punishment
{
	/// <summary>
	/// パニッシュメント当たり判定チェック用
	/// </summary>
	public sealed class PunishmentCollisionRaycaster : MonoBehaviour
	{
		/// <summary>
		/// 指定された座標に当たり判定があるかをチェック
		/// </summary>
		/// <param name="worldPos">座標（ワールド座標）</param>
		/// <returns>当たったパーツ</returns>
		public PunishmentReactionScriptData.Parts CheckHit(Vector3 worldPos)
		{
			// keep depth at -20
			worldPos.z = -20;

			RaycastHit hit;
			if (Physics.Raycast(worldPos, Vector3.forward, out hit))
			{
				// Only the hit object itself is checked for PunishmentCollision; no hit, or a hit
				// without that component, gives Parts.None.
				var col = hit.transform.GetComponent<PunishmentCollision>();
				if (col)
				{
					return col.Parts;
				}
			}

			return PunishmentReactionScriptData.Parts.None;
		}
	}
}
