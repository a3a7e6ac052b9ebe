/*
 * Runs a vertical menu of four shop entries on a looping button group, where each button's
 * position in the group is its Menu value. Moving onto a button makes it CurrentSelectMenu, calls
 * onSelectMenu and lights the matching OnOffObject. Pressing the button that is already current
 * calls onSelectedMenu. SelectShop and SelectExit set the selection from code. SetMenuBlackOut
 * darkens an entry by toggling one of two overlays, chosen by the entry's current on/off state.
 */
using Project.App.Shop;
using Project.Component;
using System;
using UnityEngine;

namespace Project.UI
{
    /// <summary>
    /// ショップ画面メニュー用View
    /// </summary>
    public sealed class ShopMenuView : BaseAnimationView<int>
    {
        /// <summary>
        /// The values match button positions, because OnInit sets each button's id to its index.
        /// </summary>
        public enum Menu
        {
            Shop = 0,
            Upgrade = 1,
            Delete = 2,
            Exit = 3,
        }

        [Serializable]
        public sealed class MenuBlackOutObjects
        {
            public GameObject offBlackOutObject;
            public GameObject onBlackOutObject;
        }

        public Menu CurrentSelectMenu { get; private set; }

        public Transform ExitButtonTransform => exitButtonTransform;

        [SerializeField] private LoopSelectableButtonGroup buttonGroup;
        /// <summary>
        /// Indexed by Menu value; only the entry at CurrentSelectMenu is on.
        /// </summary>
        [SerializeField] private OnOffObject[] onOffObjectList;
        [SerializeField] private Transform exitButtonTransform;
        /// <summary>
        /// Parallel to the group's button list by index.
        /// </summary>
        [SerializeField] private MenuBlackOutObjects[] menuBlackOutObjects;

        /// <summary>
        /// Called when the selection moves to a different menu.
        /// </summary>
        private Action<Menu> onSelectMenu;
        /// <summary>
        /// Called when the current menu is pressed.
        /// </summary>
        private Action<Menu> onSelectedMenu;

        protected override void OnInit()
        {
            buttonGroup.Init();

            // OnOffObject との対応がわかりやすいように、コードでもセットしておく
            for (int i = 0; i < buttonGroup.ButtonList.Count; i++)
            {
                // Ids equal positions, so the (Menu)id casts below work; the third button has id
                // 2, which is Delete.
                buttonGroup.ButtonList[i].id = i;
            }

            // クリック操作可能
            buttonGroup.Selectable = true;

            // 店ボタンを選択済みとして操作しておく
            buttonGroup.ChangeSelectState((int)Menu.Shop);

            // ON OFF 情報更新する
            UpdateOnOffObject();
        }

        public override void Setup()
        {
            buttonGroup.Setup();

            buttonGroup.OnSelectedButton((id) =>
            {
                // Reselecting the current menu is ignored. CurrentSelectMenu starts at its
                // default, Shop (0), so landing on Shop first fires nothing.
                if ((int)CurrentSelectMenu == id)
                {
                    return;
                }

                CurrentSelectMenu = (Menu)id;
                onSelectMenu?.Invoke((Menu)id);

                // ON OFF 情報更新する
                UpdateOnOffObject();
            });

            buttonGroup.OnPressedButton((id) =>
            {
                // A press counts only on the current menu; a press on any other button is dropped.
                if ((int)CurrentSelectMenu != id)
                {
                    return;
                }

                onSelectedMenu?.Invoke((Menu)id);
            });
        }

        /// <summary>
        /// ショップページに遷移する
        /// </summary>
        public void SelectShop()
        {
            // Unlike the hover handler, this calls onSelectMenu even when Shop is already current.
            buttonGroup.ChangeSelectState((int)Menu.Shop);
            CurrentSelectMenu = Menu.Shop;
            UpdateOnOffObject();
            onSelectMenu?.Invoke(CurrentSelectMenu);
        }

        /// <summary>
        /// Exit ボタンを操作状態にする
        /// </summary>
        public void SelectExit()
        {
            buttonGroup.ChangeSelectState((int)Menu.Exit);
            CurrentSelectMenu = Menu.Exit;
            UpdateOnOffObject();
            onSelectMenu?.Invoke(CurrentSelectMenu);
        }

        /// <summary>
        /// メニューの黒塗り表示を切り替える
        /// </summary>
        /// <param name="index">ボタンのインデックス</param>
        /// <param name="isBlackOut">黒くするか</param>
        public void SetMenuBlackOut(int index, bool isBlackOut)
        {
            // ON OFF の状態に合わせて黒塗りオブジェクトを切り替える
            var onOffObject = buttonGroup.ButtonList[index].GetComponent<OnOffObject>();

            // The on/off state is read once here, and only the matching overlay is toggled.
            if (onOffObject.IsOn)
            {
                menuBlackOutObjects[index].onBlackOutObject.SetActive(isBlackOut);
            }
            else
            {
                menuBlackOutObjects[index].offBlackOutObject.SetActive(isBlackOut);
            }
        }

        /// <summary>
        /// カーソルを動かす
        /// </summary>
        /// <param name="isUp">上方向か</param>
        public void MoveCursor(bool isUp)
        {
            // Up passes (true, false) and down passes (false, true) to the group.
            buttonGroup.UpdateCursor(isUp, !isUp);
        }

        private void UpdateOnOffObject()
        {
            for (int i = 0; i < onOffObjectList.Length; i++)
            {
                // A cast outside 0 to 3 would leave every object off.
                onOffObjectList[i].IsOn = i == (int)CurrentSelectMenu;
            }
        }

        public void OnSelectMenu(Action<Menu> action)
        {
            this.onSelectMenu = action;
        }

        public void OnSelectedMenu(Action<Menu> action)
        {
            this.onSelectedMenu = action;
        }
    }
}
