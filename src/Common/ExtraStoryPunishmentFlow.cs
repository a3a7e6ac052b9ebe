/*
 * Shows the punishment scene, then goes to the extra story scene on the next call. step rises
 * after the switch on every call, so later calls do nothing.
 */
using UnityEngine;
using Project.Scene;
using Project.Data;

namespace Project.Common
{
	/// <summary>
	/// おまけストーリー罰演出へのフロー
	/// </summary>
	public sealed class ExtraStoryPunishmentFlow : BaseGameFlow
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
					// 罰演出へ
					this.TransitionScene(Framework.BaseScene.SceneID.Punishment);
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
