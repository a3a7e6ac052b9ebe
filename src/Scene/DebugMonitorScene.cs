using Project.App.DebugBattle;
using Project.UI;
using UnityEngine;

namespace Project.Scene
{
    /// <summary>
    /// デバッグモニターのシーン
    /// </summary>
    public sealed class DebugMonitorScene : Framework.SubScene
    {
    }
}
