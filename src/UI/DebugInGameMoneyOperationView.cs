/*
 * Debug money menu: a looping list of six actions whose 0-based button ids cast straight to Menu,
 * so a press reports the matching money operation through the callback set by OnClickMenu.
 */
namespace Project.UI
{
	using System;
	using UnityEngine;

	/// <summary>
	/// デバッグのお金操作画面
	/// </summary>
	public sealed class DebugInGameMoneyOperationView : BaseAnimationView<int>
	{
		public enum Menu
		{
			MakeMoneyMax,
			AddMoney_100,
			AddMoney_500,
			SubMoney_100,
			SubMoney_500,
			MakeMoneyZero,
		}

		/// <summary>
		/// ボタングループ
		/// </summary>
		[SerializeField] private LoopSelectableButtonGroup buttonGroup;

		private Action<Menu> onClickMenu;

		public Menu SelectMenu => (Menu)buttonGroup.SelectedButtonID;

		public override void Setup()
		{
			buttonGroup.Setup();

			for (int i = 0; i < buttonGroup.ButtonList.Count; i++)
			{
				// Ids start at 0 to match the Menu values; SelectMenu and the press handler both
				// cast them directly.
				buttonGroup.ButtonList[i].id = i;
			}

			buttonGroup.OnPressedButton((id) =>
			{
				onClickMenu?.Invoke((Menu)id);
			});
		}

		protected override void OnOpen()
		{
			base.OnOpen();
			buttonGroup.ChangeSelectState(0);
		}

		/// <summary>
		/// カーソルの移動
		/// </summary>
		public void MoveCursor(bool isUp)
		{
			buttonGroup.UpdateCursor(isPrev: isUp, isNext: !isUp);
		}
		public void OnClickMenu(Action<Menu> action)
		{
			onClickMenu = action;
		}
	}
}
