namespace Framework
{
    /// <summary>
    /// LoadingManager
    /// </summary>
    public interface ILoading
    {
        /// <summary>
        /// ローディング開始処理
        /// </summary>
        void StartLoading();

        /// <summary>
        /// ローディング終了処理
        /// </summary>
        void EndLoading();
    }
}
