namespace Framework
{
	/// <summary>
	/// サブ画面抽象クラス
	/// </summary>
	public abstract class SubScene : BaseScene
	{
	}
}
