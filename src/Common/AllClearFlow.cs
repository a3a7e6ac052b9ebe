using Project.Data;
using Project.Scene;
using AppSceneManager = Framework.SceneManager;

namespace Project.Common
{
	/// <summary>
	/// 全クリフロー
	/// </summary>
	public sealed class AllClearFlow : BaseGameFlow
	{
		/// <summary>
		/// フロー実行
		/// </summary>
		public override void ExecFlow()
		{
			// 進行情報破棄
			DataManager.I.Cache.Local.Reset();
				
			// タイトルへ
			AppSceneManager.I.TransitionScene(Framework.BaseScene.SceneID.Title, 1.0f, 0.5f);
		}
	}
}
