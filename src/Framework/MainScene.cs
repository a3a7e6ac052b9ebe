namespace Framework
{
	using System;

	/// <summary>
	/// メイン画面
	/// </summary>
	public abstract class MainScene : BaseScene
	{
		/// <summary>
		/// ヘッダーからの復帰通知
		/// </summary>
		protected Action onResumeFromHeader;

		/// <summary>
		/// ヘッダーから復帰した
		/// </summary>
		public void ResumeFromHeader()
		{
			// Does nothing until a subclass assigns onResumeFromHeader.
			this.onResumeFromHeader?.Invoke();
		}
	}
}
