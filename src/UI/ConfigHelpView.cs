/*
 * Shows the help screen: a list of help topics and, for the chosen topic, a paged view with a
 * thumbnail and a message. Setup clones one list item per help item row and registers it in the
 * button group under the row ID. Selecting a button plays a sound, updates the highlight and loads
 * that topic's pages through SetupPage. Paging clamps at the first and last page rather than
 * wrapping, and ChangePage hides the arrow that would go past an end. The thumbnail is picked by
 * the current language, and the message goes to one of two Text fields, depending on whether a
 * thumbnail was found.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Define;

namespace Project.UI
{
	/// <summary>
	/// ヘルプ表示ビュー
	/// </summary>
	sealed public class ConfigHelpView : BaseAnimationView<int>, IConfigPageView
	{
		/// <summary>
		/// List items in the order they were cloned, which is the order of the help item rows.
		/// UpdateListItemSelectState indexes this list by button position.
		/// </summary>
		List<ConfigListItem> helpItemList = new List<ConfigListItem>();
		/// <summary>
		/// Page rows of the currently selected topic. It is null until SetupPage runs.
		/// </summary>
		List<MasterConfigHelpPage.Data> pageList;
		int currentPageIdx;

		[SerializeField] Image thumbnailImage;
		[SerializeField] Text pageText;
		[SerializeField] Text messageText;
		[SerializeField] Text noneThumbnailMessageText;
		[SerializeField] LoopSelectableButtonGroup buttonGroup;
		[SerializeField] protected SelectContentFocusScroll focusScroll;
		[SerializeField] ConfigListItem listItemPrefab;
		[SerializeField] Button leftButton;
		[SerializeField] Button rightButton;

		//--------------------------------------------------------
		/// <summary>
		/// 初期化
		/// </summary>
		//--------------------------------------------------------
		protected override void OnInit()
		{
			buttonGroup.Init();
			// The prefab sits in the list and is used as the template for the clones, so it is
			// hidden here and each clone is activated separately.
			listItemPrefab.gameObject.SetActive(false);
			// 選択状態にしておく
			buttonGroup.Selectable = true;
		}

		//--------------------------------------------------------
		/// <summary>
		/// セットアップ
		/// </summary>
		//--------------------------------------------------------
		public override void Setup()
		{
			var helpItemMasterList = SingletonMonoBehaviour<DataManager>.I.MasterConfigHelpItem.GetAll();

			foreach (var item in helpItemMasterList)
			{
				// Clones are placed under the template's parent, so they sit in the same layout
				// container.
				var helpItemCache = GameObject.Instantiate(listItemPrefab.gameObject, listItemPrefab.transform.parent);
				var helpItem = helpItemCache.GetComponent<ConfigListItem>();
				helpItemList.Add(helpItem);

				var selectButton = helpItem.GetComponent<SelectableButton>();
				buttonGroup.AddButton(selectButton);
				// The button ID is the help item ID, which the selection callback later passes to
				// SetupPage.
				selectButton.id = item.ID;
				helpItem.SetTextID(item.TextID, null);
				helpItem.UpdateMessageText();
				helpItemCache.SetActive(true);
			}
			buttonGroup.OnSelectedButton((id) =>
			{
				SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(
					SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
				UpdateListItemSelectState();
				SetupPage(id);
			});

			leftButton.onClick.AddListener(() =>
			{
				OpenPrevPage();
			});
			rightButton.onClick.AddListener(() =>
			{
				OpenNextPage();
			});
		}

		//--------------------------------------------------------
		/// <summary>
		/// オープン前処理
		/// </summary>
		//--------------------------------------------------------
		protected override void OnOpen()
		{
			base.OnOpen();
			// Selects the first button on every open, so the first topic is shown.
			buttonGroup.ChangeSelectState(buttonGroup.ButtonList[0].id);
			for (int i = 0; i < helpItemList.Count; i++)
			{
				helpItemList[i].UpdateMessageText();
			}
			UpdateListItemSelectState();
			// Loads the pages for the button that is now selected, which also resets the page to
			// 0.
			SetupPage(buttonGroup.SelectedButtonID);
			focusScroll.Reset();
		}

		//--------------------------------------------------------
		/// <summary>
		/// カーソルの移動
		/// </summary>
		//--------------------------------------------------------
		public void MoveCursor(bool isUp)
		{
			// Moves the group cursor one step, then scrolls so the newly selected button is in
			// view.
			buttonGroup.UpdateCursor(isUp, !isUp);

			SelectableButton button = buttonGroup.SelectedButton;
			focusScroll.Focus(button.transform as RectTransform);
		}

		//--------------------------------------------------------
		/// <summary>
		/// 次のページを開く
		/// </summary>
		//--------------------------------------------------------
		public void OpenNextPage()
		{
			// The sound plays only when there is a later page. Otherwise the clamp keeps the index
			// on the last page: with 3 pages, index 2 stays 2.
			if (currentPageIdx < pageList.Count - 1)
			{
				SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(
					SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
			}
			currentPageIdx = Mathf.Clamp(currentPageIdx + 1, 0, pageList.Count -1);
			ChangePage(currentPageIdx);
		}

		//--------------------------------------------------------
		/// <summary>
		/// 前のページを開く
		/// </summary>
		//--------------------------------------------------------
		public void OpenPrevPage()
		{
			// The same rule applies at the first page: at index 0 no sound plays and the clamp
			// keeps 0.
			if (currentPageIdx > 0)
			{
				SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(
					SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
			}
			currentPageIdx = Mathf.Clamp(currentPageIdx - 1, 0, pageList.Count -1);
			ChangePage(currentPageIdx);
		}

		//--------------------------------------------------------
		/// <summary>
		/// ヘルプのページをセットアップ
		/// </summary>
		//--------------------------------------------------------
		private void SetupPage(int itemId)
		{
			pageList = SingletonMonoBehaviour<DataManager>.I.MasterConfigHelpPage.Get(itemId);
			ChangePage(0);
		}

		//--------------------------------------------------------
		/// <summary>
		/// ヘルプのテキストを変える
		/// </summary>
		//--------------------------------------------------------
		private void ChangePage(int pageIdx)
		{
			currentPageIdx = pageIdx;
			// Shows a 1-based counter, so index 1 of 4 pages reads 2 / 4.
			pageText.text = $"{pageIdx + 1} / {pageList.Count}";
			// The left arrow hides on the first page. The right arrow hides on the last page, and
			// also when there is only one page.
			leftButton.gameObject.SetActive(pageIdx != 0);
			rightButton.gameObject.SetActive(pageList.Count != 1 && pageList.Count - 1 != pageIdx);

			// ヘルプの画像を1ページづつ変える
			SetHelpThumbnail(pageIdx);
		}

		//--------------------------------------------------------
		/// <summary>
		/// ヘルプアイテムリストの選択状態を更新
		/// </summary>
		//--------------------------------------------------------
		private void UpdateListItemSelectState()
		{
			SelectableButton selectButton = buttonGroup.SelectedButton;
			for (int i = 0; i < buttonGroup.ButtonList.Count; i++)
			{
				// Matches by ID minus one, so button IDs are expected to run 1, 2, 3 in list
				// order. For example, ID 3 highlights index 2.
				helpItemList[i].IsSelect = selectButton.id - 1 == i;
			}
		}

		//--------------------------------------------------------
		/// <summary>
		/// ページごとのサムネイルを更新
		/// </summary>
		//--------------------------------------------------------
		private void SetHelpThumbnail(int pageIdx)
		{
			// A null sprite, which includes any language missing from the switch, shows the text
			// in the no-thumbnail field instead.
			Sprite thumbmailSprite = GetThumbnailSprite(pageIdx);
			if (thumbmailSprite != null)
			{
				thumbnailImage.sprite = thumbmailSprite;
				thumbnailImage.gameObject.SetActive(true);
				SetText(true, pageIdx);
			}
			else
			{
				thumbnailImage.gameObject.SetActive(false);
				SetText(false, pageIdx);
			}
		}
		/// <summary>
		/// Writes the page text into the field for the current layout, then shows that field and
		/// hides the other one.
		/// </summary>
		private void SetText(bool isThumnailActive, int pageIdx)
		{
			if (isThumnailActive)
			{
				SingletonMonoBehaviour<TextManager>.I.AttachText(messageText, pageList[pageIdx].TextID, TextManager.FontType.Common);
				SetTextActive(isThumnailActive);
			}
			else
			{
				SingletonMonoBehaviour<TextManager>.I.AttachText(noneThumbnailMessageText, pageList[pageIdx].TextID, TextManager.FontType.Common);
				SetTextActive(isThumnailActive);
			}
		}
		private void SetTextActive(bool isThumnailActive)
		{
			messageText.gameObject.SetActive(isThumnailActive);
			noneThumbnailMessageText.gameObject.SetActive(!isThumnailActive);
		}

		private Sprite GetThumbnailSprite(int pageIdx)
		{
			// Chooses the thumbnail resource for the language in the saved system config. Any
			// other language gets null.
			switch (SingletonMonoBehaviour<DataManager>.I.Cache.Config.System.LanguageType)
			{
				case GameConfig.LanguageType.Ja:
					return SingletonMonoBehaviour<AssetLoader>.I.GetSprite(pageList[pageIdx].ThumbnailJaRID);
				case GameConfig.LanguageType.En:
					return SingletonMonoBehaviour<AssetLoader>.I.GetSprite(pageList[pageIdx].ThumbnailEnRID);
				case GameConfig.LanguageType.Zh_TW:
					return SingletonMonoBehaviour<AssetLoader>.I.GetSprite(pageList[pageIdx].ThumbnailZh_TWRID);
				case GameConfig.LanguageType.Zh_CN:
					return SingletonMonoBehaviour<AssetLoader>.I.GetSprite(pageList[pageIdx].ThumbnailZh_CNRID);
			}
			return null;
		}
	}
}
