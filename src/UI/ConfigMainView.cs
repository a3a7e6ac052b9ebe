/*
 * Hosts the config screen and switches between its four sub pages: system, sound, guide and help.
 * OnInit initializes all four and hides them. Setup wires the tab buttons and sets each page up,
 * ApplyParam passes saved settings to the system and sound pages, and OnOpen opens the system
 * page. ChangePage closes the current page and opens the new one; once the new page has opened, it
 * refreshes the tabs and calls the registered callback. currentPage is the shared state behind
 * both the tab highlight and the next and previous cycle.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Define;
using Project.Component;

namespace Project.UI
{
	/// <summary>
	/// コンフィグメインビュー
	/// </summary>
	sealed public class ConfigMainView : BaseAnimationView<ConfigCacheData>
	{
		/// <summary>
		/// Values follow tab order. None and Max only bound the page cycle and have no view.
		/// </summary>
		public enum Page
		{
			/// <summary>
			/// ページなし
			/// </summary>
			None,
			/// <summary>
			/// システム設定
			/// </summary>
			System,
			/// <summary>
			/// 音量設定
			/// </summary>
			Sound,
			/// <summary>
			/// ガイド
			/// </summary>
			Guide,
			/// <summary>
			/// ヘルプ
			/// </summary>
			Help,
			/// <summary>
			/// ページ数
			/// </summary>
			Max
		}

		[SerializeField] Text configTitleText;
		[SerializeField] Button backButton;
		[SerializeField] Button systemButton;
		[SerializeField] Button soundButton;
		[SerializeField] Button guideButton;
		[SerializeField] Button helpButton;
		[SerializeField] ConfigSystemView systemView;
		[SerializeField] ConfigSoundView soundView;
		[SerializeField] ConfigGuideView guideView;
		[SerializeField] ConfigHelpView helpView;
		/// <summary>
		/// システムのオンオフオブジェクト
		/// </summary>
		[SerializeField] OnOffObject systemOnOffObj;
		/// <summary>
		/// 音量のオンオフオブジェクト
		/// </summary>
		[SerializeField] OnOffObject soundOnOffObj;
		/// <summary>
		/// ガイドのオンオフオブジェクト
		/// </summary>
		[SerializeField] OnOffObject guideOnOffObj;
		/// <summary>
		/// ヘルプのオンオフオブジェクト
		/// </summary>
		[SerializeField] OnOffObject helpOnOffObj;
		/// <summary>
		/// 現在のページ
		/// </summary>
		Page currentPage;
		/// <summary>
		/// ページ切り替え時の実行アクション
		/// </summary>
		Action onChangePage;
		/// <summary>
		/// ページが切り替わった状態で実行するアクション
		/// </summary>
		Action<Page> onChangedPage;

		/// <summary>
		/// システムビュー
		/// </summary>
		public ConfigSystemView SystemView
		{
			get
			{
				return systemView;
			}
		}

		/// <summary>
		/// 音量ビュー
		/// </summary>
		public ConfigSoundView SoundView
		{
			get
			{
				return soundView;
			}
		}

		/// <summary>
		/// ガイドビュー
		/// </summary>
		public ConfigGuideView GuideView
		{
			get
			{
				return guideView;
			}
		}

		/// <summary>
		/// ヘルプビュー
		/// </summary>
		public ConfigHelpView HelpView
		{
			get
			{
				return helpView;
			}
		}

		//--------------------------------------------------------
		/// <summary>
		/// 初期化
		/// </summary>
		//--------------------------------------------------------
		protected override void OnInit()
		{
			// Each sub page is initialized before CloseAllPage hides them. currentPage becomes
			// None, so the first ChangePage has nothing to close.
			systemView.Init();
			soundView.Init();
			guideView.Init();
			helpView.Init();
			CloseAllPage();
		}

		//--------------------------------------------------------
		/// <summary>
		/// セットアップ
		/// </summary>
		//--------------------------------------------------------
		public override void Setup()
		{
			// Tab buttons go through ChangePage, which ignores a click on the page already shown.
			systemButton.onClick.AddListener(() =>
			{
				ChangePage(Page.System);
			});
			soundButton.onClick.AddListener(() =>
			{
				ChangePage(Page.Sound);
			});
			guideButton.onClick.AddListener(() =>
			{
				ChangePage(Page.Guide);
			});
			helpButton.onClick.AddListener(() =>
			{
				ChangePage(Page.Help);
			});
			// Sub page Setup runs here. The guide and help pages build their page and topic lists
			// in their own Setup.
			systemView.Setup();
			soundView.Setup();
			guideView.Setup();
			helpView.Setup();
		}

		//--------------------------------------------------------
		/// <summary>
		/// パラメータを表示に適用
		/// </summary>
		//--------------------------------------------------------
		public override void ApplyParam(ConfigCacheData param)
		{
			// Only the system and sound pages take settings; the guide and help pages take no
			// parameters.
			systemView.ApplyParam(param.System);
			soundView.ApplyParam(param.Sound);
		}

		//--------------------------------------------------------
		/// <summary>
		/// タイトルテキストの言語を更新
		/// </summary>
		//--------------------------------------------------------
		public void UpdateTitleTextLanguage()
		{
			SingletonMonoBehaviour<TextManager>.I.AttachText(configTitleText,
				SingletonMonoBehaviour<DataManager>.I.MasterConfigText.Get(MasterConfigTextConst.ROW.Title),
				TextManager.FontType.Common);
		}

		//--------------------------------------------------------
		/// <summary>
		/// オープン前処理
		/// </summary>
		//--------------------------------------------------------
		protected override void OnOpen()
		{
			// Opens the system page directly instead of calling ChangePage, so neither callback
			// fires and no other page is closed.
			systemView.Open();
			currentPage = Page.System;
			UpdateSelectButton();
			// タイトルの言語
			UpdateTitleTextLanguage();
		}

		//--------------------------------------------------------
		/// <summary>
		/// 全てのページを閉じる
		/// </summary>
		//--------------------------------------------------------
		public void CloseAllPage()
		{
			systemView.gameObject.SetActive(false);
			soundView.gameObject.SetActive(false);
			guideView.gameObject.SetActive(false);
			helpView.gameObject.SetActive(false);
			currentPage = Page.None;
		}

		//--------------------------------------------------------
		/// <summary>
		/// ページを切り替える
		/// 現在のページは閉じる
		/// </summary>
		//--------------------------------------------------------
		public void ChangePage(Page page)
		{
			// Because of this early return, selecting the page already shown never replays its
			// open.
			if (currentPage == page)
			{
				return;
			}

			// Runs before the old page closes, while currentPage still holds the previous page.
			onChangePage?.Invoke();

			// 現在のビューを閉じる
			var currentView = GetPageView(currentPage);
			// currentView is null when currentPage is None, for example after CloseAllPage.
			if (currentView != null)
			{
				currentView.Close();
			}

			// 現在のページを置き換える
			currentPage = page;
			var nextView = GetPageView(currentPage);
			// The tab refresh and the changed callback wait for the open callback, so they run
			// after the new page has opened.
			nextView.Open(() =>
			{
				UpdateSelectButton();
				// 次のビュー
				onChangedPage?.Invoke(currentPage);
			});
		}

		//--------------------------------------------------------
		/// <summary>
		/// 次のページに切り替える
		/// </summary>
		//--------------------------------------------------------
		public void ChangeNextPage()
		{
			// Cycles forward: Help (4) + 1 reaches Max (5) and wraps to System (1).
			var nextPageIdx = (int)currentPage + 1;
			if (nextPageIdx >= (int)Page.Max)
			{
				nextPageIdx = (int)Page.System;
			}
			ChangePage((Page)nextPageIdx);
		}

		//--------------------------------------------------------
		/// <summary>
		/// 前のページに切り替える
		/// </summary>
		//--------------------------------------------------------
		public void ChangePrevPage()
		{
			var prevPageidx = (int)currentPage - 1;
			// Cycles backward: System (1) - 1 reaches None (0) and wraps to Max - 1, which is Help
			// (4).
			if (prevPageidx <= (int)Page.None)
			{
				prevPageidx = (int)Page.Max - 1;
			}
			ChangePage((Page)prevPageidx);
		}

		//--------------------------------------------------------
		/// <summary>
		/// 指定ページのビューを取得
		/// </summary>
		//--------------------------------------------------------
		IConfigPageView GetPageView(Page page)
		{
			// None and Max fall through and return null.
			switch (page)
			{
				case Page.System:
					return systemView;
				case Page.Sound:
					return soundView;
				case Page.Guide:
					return guideView;
				case Page.Help:
					return helpView;
			}
			return null;
		}

		//--------------------------------------------------------
		/// <summary>
		/// ボタン選択状態の更新
		/// </summary>
		//--------------------------------------------------------
		void UpdateSelectButton()
		{
			// The current tab's button is disabled and its on/off marker is set on. All other tabs
			// are enabled and set off.
			systemButton.interactable = currentPage != Page.System;
			soundButton.interactable = currentPage != Page.Sound;
			guideButton.interactable = currentPage != Page.Guide;
			helpButton.interactable = currentPage != Page.Help;

			systemOnOffObj.IsOn = currentPage == Page.System;
			soundOnOffObj.IsOn = currentPage == Page.Sound;
			guideOnOffObj.IsOn = currentPage == Page.Guide;
			helpOnOffObj.IsOn = currentPage == Page.Help;
		}

		//--------------------------------------------------------
		/// <summary>
		/// ページ変更前に実行するアクション
		/// </summary>
		//--------------------------------------------------------
		public void OnChangePage(Action action)
		{
			// Replaces any earlier action, so only one listener is kept.
			onChangePage = action;
		}

		//--------------------------------------------------------
		/// <summary>
		/// ページ変更が完了したときに実行するアクション
		/// </summary>
		//--------------------------------------------------------
		public void OnChangedPage(Action<Page> action)
		{
			onChangedPage = action;
		}

		//--------------------------------------------------------
		/// <summary>
		/// 戻るボタンをクリックしたときのアクションを登録
		/// </summary>
		//--------------------------------------------------------
		public void OnClickBackButton(Action action)
		{
			// Adds a new listener on every call, so calling this twice runs both actions.
			backButton.onClick.AddListener(() =>
			{
				action?.Invoke();
			});
		}
	}
}
