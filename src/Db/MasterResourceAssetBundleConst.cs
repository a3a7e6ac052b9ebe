namespace Project.Db
{
	/// <summary>
	/// コマンド:GetResourceAssetBundleData アセットバンドル情報定数
	/// </summary>
	public sealed class MasterResourceAssetBundleConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// FileName at 1 and IsResidentResource at 2.
			/// </summary>
			ID,					//アセットバンドルID
			FileName,			//アセットバンドルファイル名
			IsResidentResource,	//常駐フラグ
		}
	}
}
