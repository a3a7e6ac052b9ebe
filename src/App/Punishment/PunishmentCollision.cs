/*
 * Marks an object hit by the punishment ray with the body part it stands for, which
 * PunishmentCollisionRaycaster returns on a hit.
 */
using UnityEngine;

using Project.Data;

namespace Project.App.Punishment
{
	/// <summary>
	/// プニッシュメント当たり判定
	/// </summary>
	public sealed class PunishmentCollision : MonoBehaviour
	{
		[SerializeField] PunishmentReactionScriptData.Parts parts;

		public PunishmentReactionScriptData.Parts Parts => parts;
	}
}
