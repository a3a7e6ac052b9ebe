/*
 * Holds a serialized reference to the out-of-game debug scene and declares the menu, control and
 * princess data states its input can use; it has no handling logic.
 */
using UnityEngine;
using Project.Common;
using Project.UI;
using Project.Scene;

namespace Project.App.DebugOutGame
{
    /// <summary>
    /// ゲーム外デバッグのインプット管理クラス
    /// </summary>
    public sealed class DebugOutGameInputController : MonoBehaviour
    {
        [SerializeField]
        DebugOutGameScene scene = default;

        public enum State
        {
            Menu,
            System,
            LevelControll,
            OpenExtraMenu,
            OpenExtraButtonControll,
            TutorialControll,
            PrincessData,
            PrincessDataControll,
        }
    }
}
