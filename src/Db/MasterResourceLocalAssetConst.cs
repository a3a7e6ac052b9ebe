namespace Project.Db
{
	/// <summary>
	/// コマンド:GetResourceLocalAssetData ローカルアセット情報取得
	/// </summary>
	public sealed class MasterResourceLocalAssetConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// FolderPath at column 1, per local asset ID.
			/// </summary>
			ID,				// ローカルアセットID
			FolderPath,		// ゲーム内フォルダ
		}
	}
}
