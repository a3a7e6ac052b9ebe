/*
 * Holds a serialized reference to the in-game debug scene and declares the states its input can be
 * in, with no handling logic.
 */
using UnityEngine;
using Project.Common;
using Project.UI;
using Project.Scene;

namespace Project.App.DebugInGame
{
    /// <summary>
    /// ゲーム内デバッグのインプット管理クラス
    /// </summary>
    public sealed class DebugInGameInputController : MonoBehaviour
    {
        [SerializeField]
        DebugInGameScene scene = default;

        /// <summary>
        /// 状態
        /// </summary>
        public enum State
        {
            None,
            MoneyOperation,
            StageSelect,
        }
    }
}
