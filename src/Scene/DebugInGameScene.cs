/*
 * Debug in-game menu sub-scene. It holds serialized menu, money-operation and stage-select views
 * plus a blackHalf object, and exposes the three views through read-only properties. On awake only
 * the menu view gets Init; all three views and blackHalf are then switched off, so the scene
 * starts with nothing from this set visible.
 */
using System;
using Project.App.DebugInGame;
using Project.App.DebugOutGame;
using Project.Common;
using Project.UI;
using UnityEngine;

namespace Project.Scene
{
    /// <summary>
    /// デバッグインゲームメニューのシーン
    /// </summary>
    public sealed class DebugInGameScene : Framework.SubScene
    {
        public override SceneID ID => SceneID.__Debug__DebugInGame;

        [SerializeField]
        private DebugInGameMenuView menuView;

        [SerializeField]
        private DebugInGameMoneyOperationView moneyOperationView;

        [SerializeField]
        private DebugInGameStageSelectView stageSelectView;

        [SerializeField]
        private DebugInGameInputController input;

        [SerializeField]
        private GameObject blackHalf;

        private Action onClosed;
        private Action onSelectMakeMoneyMaxButton;
        private Action<int> onSelectAddMoneyButton;
        private Action<int> onSelectSubMoneyButton;
        private Action onSelectMakeMoneyZeroButton;

        public DebugInGameMenuView MenuView => menuView;

        public DebugInGameMoneyOperationView MoneyOperationView => moneyOperationView;

        public DebugInGameStageSelectView StageSelectView => stageSelectView;

        protected override void OnAwake()
        {
            // Only the menu view is initialized here; the money-operation and stage-select views
            // are just deactivated.
            menuView.Init();
            menuView.gameObject.SetActive(false);
            moneyOperationView.gameObject.SetActive(false);
            stageSelectView.gameObject.SetActive(false);
            // blackHalf is turned off alongside the views, so any panel that needs it must
            // activate it explicitly.
            blackHalf.SetActive(false);            
        }
    }
}
