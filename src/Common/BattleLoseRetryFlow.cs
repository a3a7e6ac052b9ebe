/*
 * Retries after a lost battle. The first call counts a continue, saves and returns to action
 * select. step still rises on every call, so later calls do nothing.
 */
using UnityEngine;
using Project.Scene;

namespace Project.Common
{
	/// <summary>
	/// バトル敗北からやり直しへのフロー
	/// </summary>
	public sealed class BattleLoseRetryFlow : BaseGameFlow
	{
		/// <summary>
		/// フローを実行する
		/// </summary>
		public override void ExecFlow()
		{
			if (this.step == 0)
			{
				// コンティニュー回数の更新
				DataManager.I.Cache.Game.Result.AddContinueCount();
				DataManager.I.SaveAllData();
			
				// やり直し
				this.TransitionScene(Framework.BaseScene.SceneID.ActionSelect);
			}
			
			// 処理を進める
			this.step++;
		}
	}
}
