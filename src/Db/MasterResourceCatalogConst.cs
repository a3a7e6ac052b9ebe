namespace Project.Db
{
	/// <summary>
	/// コマンド:GetResourceCatalogData リソースカタログ情報取得
	/// </summary>
	public sealed class MasterResourceCatalogConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Columns 0 to 4; LocalAssetID and AssetBundleID are separate links.
			/// </summary>
			ID,					// リソースカタログID
			AssetType,			// アセットタイプ
			/// <summary>
			/// FileName is stored without the leading path.
			/// </summary>
			FileName,			// ファイル名(ローパス抜き)
			LocalAssetID,		// ローカルアセットID
			AssetBundleID,		// 格納アセットバンドルID
		}
	}
}
