/*
 * Test flow for checking ADV from the credits. The first call shows the credit scene, and the
 * second goes to the ADV check portal. Later calls match no case and do nothing.
 */
using UnityEngine;
using Project.Scene;

namespace Project.Common
{
	/// <summary>
	/// ADVチェック用
	/// </summary>
	public sealed class Test_AdvCheckPortalStaffRollFlow : BaseGameFlow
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
					// スタッフロール
					this.TransitionScene(Framework.BaseScene.SceneID.Credit);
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
