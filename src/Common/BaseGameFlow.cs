using Project.Scene;
using AppSceneManager = Framework.SceneManager;

namespace Project.Common
{
	/// <summary>
	/// ゲームフローの基底クラス
	/// </summary>
	public abstract class BaseGameFlow
	{
		/// <summary>進行ステップ</summary>
		protected int step;
		
		/// <summary>
		/// フローを実行する
		/// </summary>
		public abstract void ExecFlow();

		/// <summary>
		/// リセットする
		/// </summary>
		public virtual void Reset()
		{
			// Called by GameFlowManager.ChangeFlow, because flow instances are reused and would
			// otherwise keep the step from their last run.
			this.step = 0;
		}

		/// <summary>
		/// ステップを設定する
		/// </summary>
		public void SetStep(int step)
		{
			// Lets a caller start partway through a flow, for example when resuming at a continue
			// point.
			this.step = step;
		}

		/// <summary>
		/// シーンへの遷移を行う
		/// </summary>
		/// <param name="id">シーンID</param>
		protected void TransitionScene(Framework.BaseScene.SceneID id)
		{
			// All flows share these 0.5 second timings; AllClearFlow calls the scene manager
			// directly to use other values.
			AppSceneManager.I.TransitionScene(id, 0.5f, 0.5f);
		}
	}
}
