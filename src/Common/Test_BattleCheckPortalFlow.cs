/*
 * Test flow for checking battle. The first call shows the battle scene, and the second goes to the
 * battle check portal. Later calls match no case and do nothing.
 */
using UnityEngine;
using Project.Scene;

namespace Project.Common
{
	/// <summary>
	/// 攻防チェック用
	/// </summary>
	public sealed class Test_BattleCheckPortalFlow : BaseGameFlow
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
					// バトルシーン
					this.TransitionScene(Framework.BaseScene.SceneID.Battle);
					this.step++;
					break;
				}
				case 1:
				{
					// バトルチェックポータル
					this.TransitionScene(Framework.BaseScene.SceneID.__Test__BattleCheckPortal);
					this.step++;
					break;
				}
			}
		}
	}
}
