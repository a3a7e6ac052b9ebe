/*
 * Holds a serialized reference to the punishment debug scene and has no input handling of its own.
 */
using UnityEngine;
using Project.Common;
using Project.UI;
using Project.Scene;

namespace Project.App.DebugPunishment
{
    /// <summary>
    /// Punishmentデバッグのインプット管理クラス
    /// </summary>
    public sealed class DebugPunishmentInputController : MonoBehaviour
    {
        [SerializeField]
        DebugPunishmentScene scene = default;
    }
}
