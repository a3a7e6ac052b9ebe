/*
 * Test flow for checking punishment. The first call shows the punishment scene, and the second
 * goes to the punishment check portal. Later calls match no case and do nothing.
 */
using UnityEngine;
using Project.Scene;

namespace Project.Common
{
	/// <summary>
	/// 罰演出チェック用
	/// </summary>
	public sealed class Test_PunishmentCheckPortalFlow : BaseGameFlow
	{
		/// <summary>
		/// フローを実行する
		/// </summary>
		public override void ExecFlow()
		{
			switch (this.step)
			{
				case 0:
				{
					// 罰演出
					this.TransitionScene(Framework.BaseScene.SceneID.Punishment);
					this.step++;
					break;
				}
				case 1:
				{
					// 罰演出チェックポータル
					this.TransitionScene(Framework.BaseScene.SceneID.__Test__PunishmentCheckPortal);
					this.step++;
					break;
				}
			}
		}
	}
}
