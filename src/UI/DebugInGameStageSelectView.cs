/*
 * Debug stage select list: Setup clones one button per chapter and phase row for the cached game
 * character, labels it as chapter and phase, and stores the row's ID as the button id. Pressing a
 * button passes that ID to the callback set by OnClickMenu, and cursor moves scroll the list to
 * follow the selection.
 */
namespace Project.UI
{
	using System;
	using UnityEngine;
	using Project.Common;


	/// <summary>
	/// デバッグのステージ選択画面
	/// </summary>
	public class DebugInGameStageSelectView: BaseAnimationView<int>
	{
		/// <summary>
		/// ボタングループ
		/// </summary>
		[SerializeField] private LoopSelectableButtonGroup buttonGroup;

		/// <summary>
		/// ボタンのプレハブ
		/// </summary>
		[SerializeField] SelectableButton buttonPrefab;
		/// <summary>
		/// ボタンのプレハブの親オブジェクト（スクロールビューの Content を渡す）
		/// </summary>
		[SerializeField] GameObject scrollParentContentObject;
		[SerializeField] SelectContentFocusScroll focusScroll;
		private Action<int> onClickMenu;
		
		public int SelectID => buttonGroup.SelectedButtonID;
		
		public override void Setup()
		{
			buttonGroup.Init();
			buttonPrefab.gameObject.SetActive(false);

			foreach (var item in DataManager.I.MasterChapterPhaseTable.GetAllFromCharaID(DataManager.I.Cache.Game.CharacterID))
			{
				GameObject obj = Instantiate(buttonPrefab.gameObject, scrollParentContentObject.transform);
				SelectableButton btn = obj.GetComponent<SelectableButton>();
				// The id is the table row ID rather than the list position, so SelectID and the
				// callback both yield row IDs.
				btn.id = item.ID;
				obj.GetComponent<DebugTextButton>().SetText($"{item.Chapter} - {item.Phase}");
				buttonGroup.AddButton(btn);
				buttonGroup.OnPressedButton((id) => { onClickMenu?.Invoke(id);});
				obj.SetActive(true);
			}

			buttonGroup.Setup();
		}

		protected override void OnOpen()
		{
			base.OnOpen();
			// Highlights the first button on open and rewinds the scroll.
			buttonGroup.ButtonList[0].Hover();
			focusScroll.Reset();
		}
		/// <summary>
		/// カーソルの移動
		/// </summary>
		public void MoveCursor(bool isUp)
		{
			buttonGroup.UpdateCursor(isPrev: isUp, isNext: !isUp);
			var target = buttonGroup.SelectedButton;
			// Scrolls so the newly selected button is brought into view.
			focusScroll.Focus(target.transform as RectTransform, 0.25f);
		}

		public void OnClickMenu(Action<int> action)
		{
			onClickMenu = action;
		}
	}
}
