/*
 * Test flow for checking chapter progress. The first call shows the chapter progress scene, and
 * the second goes to its check portal. Later calls match no case and do nothing.
 */
using UnityEngine;
using Project.Scene;

namespace Project.Common
{
	/// <summary>
	/// チャプター進行チェック用
	/// </summary>
	public sealed class Test_ChapterProgressCheckPortalFlow : BaseGameFlow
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
					// チャプター進行
					this.TransitionScene(Framework.BaseScene.SceneID.ChapterProgress);
					this.step++;
					break;
				}
				case 1:
				{
					// チャプター進行チェックポータル
					this.TransitionScene(Framework.BaseScene.SceneID.__Test__ChapterProgressCheckPortal);
					this.step++;
					break;
				}
			}
		}
	}
}
