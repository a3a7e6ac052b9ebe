/*
 * Battle header view holding the menu button. Its Interactable property also sets the button's
 * interactable flag so both stay in step, OnInit clears the blackout overlays, and click handlers
 * are added as listeners.
 */
using Framework;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public sealed class BattleHeaderView : BaseView<int>
    {
        [SerializeField] private Button menuButton;
        [SerializeField] private GameObject[] menuButtonBlackOutObj;

        public override bool Interactable
        {
            get => base.Interactable;
            set
            {
                base.Interactable = value;
                menuButton.interactable = value;
            }
        }

        protected override void OnInit()
        {
            BlackOutMenuButton(false);
        }

        public void BlackOutMenuButton(bool isBlackOut)
        {
            foreach (var obj in menuButtonBlackOutObj)
            {
                obj.SetActive(isBlackOut);
            }
        }

        public void OnClickMenuButton(System.Action action)
        {
            // Each call adds a listener, so repeated calls stack handlers on the menu button.
            menuButton.onClick.AddListener(() => { action?.Invoke(); });
        }
    }
}
