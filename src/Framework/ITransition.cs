using System.Collections;

namespace Framework
{
    /// <summary>
    /// シーン遷移演出
    /// </summary>
    public interface ITransition
    {
        /// <summary>
        /// Transitionがアクティブ状態かどうか
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// フェードアウト
        /// </summary>
        IEnumerator FadeOut(float duration);

        /// <summary>
        /// フェードイン
        /// </summary>
        IEnumerator FadeIn(float duration);

        /// <summary>
        /// アクティブ状態の切り替え
        /// </summary>
        void SetActive(bool isActive);
    }
}
