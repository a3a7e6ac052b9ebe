/*
 * Debug screen listing one editable princess entry per master character, with a count of
 * characters whose story is cleared and a list of character names that the count unlocks. Setup
 * clones the entries and name labels, seeds the clear count from saved character status, and
 * ApplyDebugPrincessData recomputes which names show whenever an entry's clear state toggles.
 * Button ids are 0-based creation order, so the selected id indexes princessDataList directly.
 * Value changes in any entry are forwarded through the callback set by OnChangeValue.
 */
namespace Project.UI
{
	using System;
	using System.Collections.Generic;
	using Project.Common;
	using Project.Data;
	using UnityEngine;
	using Project.App.DebugOutGame;
	using UnityEngine.UI;

	/// <summary>
	/// デバッグのプリンセスデータ画面
	/// </summary>
	public sealed class DebugOutGamePrincessDataView : BaseAnimationView<int>
	{
		/// <summary>
		/// 選択中のプリンセスデータ
		/// </summary>
		public DebugPrincessMenuItem CurrentSelectPrincessData => princessDataList[SelectMenuID];

		/// <summary>
		/// 選択中のメニューID
		/// </summary>
		public int SelectMenuID => buttonGroup.SelectedButtonID;

		#region 変数

		/// <summary>
		/// プリンセスデータのリスト
		/// </summary>
		List<DebugPrincessMenuItem> princessDataList = new List<DebugPrincessMenuItem>();

		/// <summary>
		/// プリンセス開放オブジェクトのディクショナリ
		/// </summary>
		Dictionary<int, GameObject> releasePrincessObjDictionary = new Dictionary<int, GameObject>();

		/// <summary>
		/// ボタングループ
		/// </summary>
		[SerializeField] private LoopSelectableButtonGroup buttonGroup;

		/// <summary>
		/// プリンセスデータのプレハブ
		/// </summary>
		[SerializeField] DebugPrincessMenuItem dataPrefab;

		/// <summary>
		/// プリンセスデータのプレハブの親オブジェクト（スクロールビューの Content を渡す）
		/// </summary>
		[SerializeField] GameObject scrollParentContentObject;

		/// <summary>
		/// スクロール
		/// </summary>
		[SerializeField] private SelectContentFocusScroll focusScroll;

		/// <summary>
		///Storyクリアの合計数テキスト
		/// </summary>
		[SerializeField] Text clearNumText;

		/// <summary>
		/// プリンセスの開放数テキスト
		/// </summary>
		[SerializeField] Text releaseNumText;

		/// <summary>
		/// プリンセス名前のプレハブ
		/// </summary>
		[SerializeField] GameObject releasePrincessNameTextPrefab;

		/// <summary>
		/// プリンセス名前のプレハブの親オブジェクト
		/// </summary>
		[SerializeField] GameObject releaseNameParentContentObject;

		/// <summary>
		/// 値変更時処理
		/// </summary>
		private Action onChangeValue;

		/// <summary>
		/// storyクリアキャラ数
		/// </summary>
		private int storyClearCharacterNum;

		#endregion

		public override void Setup()
		{
			var characterDataList = DataManager.I.MasterCharacter.GetAll();

			int cnt = 0;

			foreach (var chara in characterDataList)
			{
				// Created without a parent then attached with worldPositionStays false, so the
				// clone keeps its prefab-local layout inside the scroll content.
				var go = Instantiate(dataPrefab.gameObject, null);
				go.transform.SetParent(scrollParentContentObject.transform, false);
				var princessData = go.GetComponent<DebugPrincessMenuItem>();
				princessData.ApplyParam(chara.ID);
				princessDataList.Add(princessData);

				princessData.OnChangeClearState((isClear) =>
				{
					// Keeps the running count in step with the toggle; with 2 cleared, clearing
					// one more raises it to 3 before names are re-evaluated.
					if (isClear)
					{
						storyClearCharacterNum++;
					}
					else
					{
						storyClearCharacterNum--;
					}
					ApplyDebugPrincessData();
				});

				princessData.OnChangeValue(() =>
				{
					onChangeValue?.Invoke();
				});

				var button = go.GetComponent<SelectableButton>();
				buttonGroup.ButtonList.Add(button);
				// 0-based ids in creation order let CurrentSelectPrincessData index
				// princessDataList by SelectMenuID.
				button.id = cnt;
				cnt++;

				var releaseObj = Instantiate(releasePrincessNameTextPrefab, null);
				releaseObj.GetComponent<Text>().text = DataManager.I.MasterText.Get(chara.NameTextID);
				releaseObj.transform.SetParent(releaseNameParentContentObject.transform, false);
				// Keyed by character ID so ApplyDebugPrincessData can find each name label.
				releasePrincessObjDictionary.Add(chara.ID, releaseObj);

				var status = 
					DataManager.I.Cache.System.CharacterStatusList.Find((x) => 
					{
						return x.CharacterID == chara.ID;
					});

				// Seeds the count from saved progress so the first display matches stored state.
				if (status.IsGameClear)
				{
					storyClearCharacterNum++;
				}
			}
	
			ApplyDebugPrincessData();

			// Templates are hidden only after cloning, so the clones made while they were active
			// start visible.
			dataPrefab.gameObject.SetActive(false);
			releasePrincessNameTextPrefab.SetActive(false);

			buttonGroup.Setup();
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
			var targetButton = buttonGroup.SelectedButton;
			focusScroll.Focus(targetButton.transform as RectTransform, 0.25f);
		}

		/// <summary>
		/// 選択状態にさせる
		/// </summary>
		public void StartPrincessMenu()
		{
			// Returns the selection to the first entry and scrolls it into view.
			buttonGroup.ChangeSelectState(0);
			var targetButton = buttonGroup.SelectedButton;
			focusScroll.Focus(targetButton.transform as RectTransform, 0.25f);
		}

		/// <summary>
		/// プリンセスの開放状態を更新する
		/// </summary>
		private void ApplyDebugPrincessData()
		{
			var characterDataList = DataManager.I.MasterCharacter.GetAll();
			int openNum = 0;
			foreach (var item in characterDataList)
			{
				var masterData = DataManager.I.MasterCharacter.Get(item.ID);
				var go = releasePrincessObjDictionary[item.ID];

				// A name shows once the clear count reaches its UnlockClearCharacterNum; a
				// threshold of 2 stays hidden at 1 clear and appears at 2, adding one to openNum.
				if (masterData.UnlockClearCharacterNum <= storyClearCharacterNum)
				{
					go.SetActive(true);
					openNum++;
				}
				else
				{
					go.SetActive(false);
				}
			}
			clearNumText.text = $"現在のクリア人数 : {storyClearCharacterNum}";
			releaseNumText.text = $"現在の開放人数 : {openNum}";
		}

		/// <summary>
		/// 値変更のイベントを予約する
		/// </summary>
		public void OnChangeValue(Action action)
		{
			onChangeValue = action;
		}

		/// <summary>
		/// レベルアップフラグのボタンを押したときの処理を予約する
		/// </summary>
		public void SetOnClickLevelUpFlagButton(Action<int> action)
		{
			// Every entry receives the same action, so this must follow Setup; before it the list
			// is empty and nothing is registered.
			for (int i = 0; i < princessDataList.Count; i++)
			{
				princessDataList[i].OnClickLevelFlagButton(action);
			}
		}
	}
}
