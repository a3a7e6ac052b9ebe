/*
 * Shows the credit scene, then goes to the extra story scene on the next call. step rises after
 * the switch on every call, so later calls do nothing.
 */
using UnityEngine;
using Project.Scene;

namespace Project.Common
{
	/// <summary>
	/// おまけストーリースタッフロールへのフロー
	/// </summary>
	public sealed class ExtraStoryStaffRollFlow : BaseGameFlow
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
					// スタッフロールへ
					this.TransitionScene(Framework.BaseScene.SceneID.Credit);
					break;
				}
				case 1:
				{
					// おまけADVへ
					this.TransitionScene(Framework.BaseScene.SceneID.ExtraStory);
					break;
				}
			}
			
			// 処理を進める
			this.step++;
		}
	}
}
