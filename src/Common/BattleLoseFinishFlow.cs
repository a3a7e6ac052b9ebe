/*
 * Ends a run after a lost battle. The first call marks the game as over and shows the result
 * scene. The second call wipes local progress and goes to the title.
 */
using UnityEngine;
using Project.Scene;

namespace Project.Common
{
	/// <summary>
	/// バトル敗北から中断終了へのフロー
	/// </summary>
	public sealed class BattleLoseFinishFlow : BaseGameFlow
	{
		/// <summary>
		/// フローを実行する
		/// </summary>
		public override void ExecFlow()
		{
			// step rises after the switch on every call, so calls past the second match no case.
			switch (this.step)
			{
				case 0:
				{
					// 終了演出へ
					DataManager.I.Cache.Local.SetGameOver(true);
					this.TransitionScene(Framework.BaseScene.SceneID.Result);

					break;
				}
				case 1:
				{
					// 進行情報破棄
					DataManager.I.Cache.Local.Reset();
				
					// タイトルへ
					this.TransitionScene(Framework.BaseScene.SceneID.Title);

					break;
				}
			}
			
			// 処理を進める
			this.step++;
		}
	}
}
