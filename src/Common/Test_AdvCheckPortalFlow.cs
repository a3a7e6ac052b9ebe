/*
 * Test flow for checking ADV. The first call shows the ADV scene, and the second goes to the ADV
 * check portal. Later calls match no case and do nothing.
 */
using UnityEngine;
using Project.Scene;

namespace Project.Common
{
	/// <summary>
	/// ADVチェック用
	/// </summary>
	public sealed class Test_AdvCheckPortalFlow : BaseGameFlow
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
					// ADVシーン
					this.TransitionScene(Framework.BaseScene.SceneID.Adventure);
					this.step++;
					break;
				}
				case 1:
				{
					// ADVチェックポータル
					this.TransitionScene(Framework.BaseScene.SceneID.__Test__AdvCheckPortal);
					this.step++;
					break;
				}
			}
		}
	}
}
