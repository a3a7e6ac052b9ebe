/*
 * Debug punishment menu sub-scene. It exposes its serialized menu view, and on awake it
 * initializes that view and then deactivates it.
 */
using System;
using Project.App.DebugPunishment;
using Project.UI;
using UnityEngine;

namespace Project.Scene
{
    /// <summary>
    /// デバッグ懲罰メニューのシーン
    /// </summary>
    public sealed class DebugPunishmentScene : Framework.SubScene
    {
        public override SceneID ID => SceneID.__Debug__DebugPunishment;

        [SerializeField]
        private DebugPunishmentMenuView menuView;

        [SerializeField]
        private DebugPunishmentInputController input;

        private Action onClosed;

        public DebugPunishmentMenuView MenuView => menuView;

        protected override void OnAwake()
        {
            // Init happens before SetActive(false), so the hidden menu is already prepared.
            menuView.Init();
            menuView.gameObject.SetActive(false);
        }
    }
}
