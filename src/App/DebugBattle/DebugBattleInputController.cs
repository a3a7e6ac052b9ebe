/*
 * Holds a serialized reference to the battle debug scene and has no input handling of its own.
 */
using UnityEngine;
using Project.Common;
using Project.UI;
using Project.Scene;

namespace Project.App.DebugBattle
{
    /// <summary>
    /// バトルデバッグのインプット管理クラス
    /// </summary>
    public sealed class DebugBattleInputController : MonoBehaviour
    {
        [SerializeField]
        DebugBattleScene scene = default;
    }
}
