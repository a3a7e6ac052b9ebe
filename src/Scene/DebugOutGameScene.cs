/*
 * Debug out-game menu sub-scene. It holds menu, system and princess-data views plus a blackHalf
 * object, exposes the views, and tracks a change-data flag. On awake the menu view is initialized
 * and every serialized view and blackHalf is deactivated. The flag starts false and only changes
 * through SetChangeDataFlag and ClearChangeDataFlag, because its setter is private.
 */
using System;
using Framework;
using Project.App.DebugOutGame;
using Project.Common;
using Project.Data;
using Project.UI;
using UnityEngine;

namespace Project.Scene
{
    /// <summary>
    /// デバッグアウトゲームメニューのシーン
    /// </summary>
    public sealed class DebugOutGameScene : SubScene
    {
        public override SceneID ID => SceneID.__Debug__DebugOutGame;

        [SerializeField]
        private DebugOutGameMenuView menuView;

        [SerializeField]
        private DebugOutGameSystemView systemView;

        [SerializeField]
        private DebugOutGamePrincessDataView princessDataView;

        [SerializeField]
        private DebugOutGameInputController input;

        [SerializeField]
        private GameObject blackHalf;

        private Action onClosed;

        public DebugOutGameMenuView MenuView => menuView;

        public DebugOutGameSystemView SystemView => systemView;
        
        public DebugOutGamePrincessDataView PrincessDataView => princessDataView;

        /// <summary>
        /// Defaults to false and is never reset automatically; after SetChangeDataFlag it stays
        /// true until ClearChangeDataFlag is called.
        /// </summary>
        public bool IsChangeData { get; private set; }

        /// <summary>
        /// Marks that data was changed; calling it again while already set has no further effect.
        /// </summary>
        public void SetChangeDataFlag()
        {
            IsChangeData = true;
        }

        /// <summary>
        /// Resets the flag to false; it is the only way to undo SetChangeDataFlag.
        /// </summary>
        public void ClearChangeDataFlag()
        {
            IsChangeData = false;
        }
        
        protected override void OnAwake()
        {
            // Menu Init precedes deactivation so it is ready when later shown.
            menuView.Init();
            menuView.gameObject.SetActive(false);
            systemView.gameObject.SetActive(false);
            princessDataView.gameObject.SetActive(false);
            blackHalf.SetActive(false);            
        }
    }
}
