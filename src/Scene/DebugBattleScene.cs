/*
 * Debug battle menu sub-scene. It exposes its serialized menu view, and on awake it initializes
 * that view and then leaves it inactive.
 */
using System;
using Project.App.DebugBattle;
using Project.UI;
using UnityEngine;

namespace Project.Scene
{
    /// <summary>
    /// デバッグバトルメニューのシーン
    /// </summary>
    public sealed class DebugBattleScene : Framework.SubScene
    {
        public override SceneID ID => SceneID.__Debug__DebugBattle;

        [SerializeField]
        private DebugBattleMenuView menuView;

        [SerializeField]
        private DebugBattleInputController input;

        private Action onClosed;

        public DebugBattleMenuView MenuView => menuView;

        protected override void OnAwake()
        {
            // Init runs before the view is deactivated, so the menu is already set up while
            // hidden.
            menuView.Init();
            menuView.gameObject.SetActive(false);
        }
    }
}
