/*
 * Lays out the player's punishment item cards as a fan-shaped hand and tracks one selected index.
 * The selection changes by mouse hover or MoveCursor. ApplyParam creates one card per new item ID
 * and refreshes every listed card, and clicking a card reports its ID. Update re-lays out the
 * whole hand every frame, lifting the selected card and drawing it on top. Further methods toggle
 * interactability and black-out overlays on cards, the free-touch button and the skip button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using UnityEngine.Events;
using Project.Data;
using Project.Common;
using Project.Db;

namespace Project.UI
{
	public sealed class PunishmentHandCardView : BaseAnimationView<PunishmentData>
	{
		[SerializeField] private Button freeTouchButton = default;
		[SerializeField] private Button skipButton = default;

		[SerializeField] private PunishmentItemCard cardPrefab = default;
		[SerializeField] private SpriteAtlas atlas = default;

		[SerializeField] private Transform cardRoot = default;
		[SerializeField] private FanLayout fanLayout = default;

		/// <summary>
		/// The selected card uses this y instead of its fan y, with rotation 0.
		/// </summary>
		[SerializeField] private float selectCardY = 100.0f;

		[SerializeField] private float fanSetMinWidth = 500.0f;
		/// <summary>
		/// The fan's x offset is interpolated between these two widths by how full the hand is.
		/// With equal values the width never changes.
		/// </summary>
		[SerializeField] private float fanSetMaxWidth = 500.0f;

		[SerializeField] private GameObject freeTouchBlackOutObj = default;
		[SerializeField] private GameObject skipButtonBlackOutObj = default;

		private List<PunishmentItemCard> cardList = new List<PunishmentItemCard>();
		/// <summary>
		/// Index into cardList. SelectCardID and SelectCard index the list directly, so they need
		/// at least one card.
		/// </summary>
		private int selectIdx = 0;

		public int SelectCardID { get { return cardList[selectIdx].ID; } }
		public PunishmentItemCard SelectCard { get { return cardList[selectIdx]; } }
		public override bool Interactable
		{
			get { return base.Interactable; }
			set 
			{
				// Also toggles the free-touch button and every card. The skip button is not
				// touched.
				base.Interactable = value;
				InteractableFreeTouchButton(value);
				InteractableCard(value);
			}
		}

		private System.Action<int> onSelectedItem = default;

		protected override void OnInit()
		{
			base.OnInit();
			BlackOutFreeTouch(false);
			BlackOutSkipButton(false);
		}


		public override void ApplyParam(PunishmentData param)
		{
			//手札にないカードは出現不可なのでそれを手札４枚の時の隙間を作るオフセット係数として使用する
			//採用しているカードのうちフリータッチの天井イベントカードは表示の都合上ハンドには採用しない。
			var itemList = DataManager.I.MasterPunishmentItem.GetAll();
			int notHandItemNum = 0;
			foreach (var v in itemList)
			{
				// Master items with PlayerRank 1 or lower are counted as ones that never go into
				// the hand.
				if (v.PlayerRank <= 1) { notHandItemNum++; }
			}
			Vector3 fanOffset = fanLayout.FanSetOffset;
			// Example: 10 master items, 2 never in hand, hand of 6 gives (6-2)/(10-2) = 0.5,
			// halfway between the widths. Mathf.Lerp clamps t to [0, 1].
			fanOffset.x = Mathf.Lerp(fanSetMinWidth, fanSetMaxWidth, (float)(param.ItemList.Count - notHandItemNum) / (itemList.Count - notHandItemNum));
			fanLayout.SetFanSetOffset(fanOffset);

			foreach (var item in param.ItemList)
			{
				// An existing card with the same ID is reused. This method only adds cards and
				// never removes them.
				var cardCache = cardList.Find(x => x.ID == item.ID);
				if (cardCache == null)
				{
					cardCache = Instantiate(cardPrefab, cardRoot);
					cardList.Add(cardCache);
					
					cardCache.AttachCardImage(atlas.GetSprite(DataManager.I.MasterPunishmentItem.Get(item.ID).CardSpriteName));
					cardCache.OnHoverMouseCursor(() =>
					{
						// The index is looked up by ID at hover time, so it stays correct after
						// later cards are added.
						selectIdx = cardList.FindIndex(x => x.ID == item.ID);
						SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1));
					});
					// The click reports this card's own ID to the current onSelectedItem.
					cardCache.OnClick(() => { onSelectedItem?.Invoke(cardCache.ID); });
				}
				// Runs for both new and reused cards, so every listed card gets fresh data.
				cardCache.ApplyParam(item);
			}
		}

		private void Update()
		{
			UpdateCard();
		}

		private void UpdateCard()
		{
			//カードの状態を設定
			for (int i = 0; i < cardList.Count; i++)
			{
				var card = cardList[i];
				card.SetSelectState(i == selectIdx);

				var (pos, rot) = fanLayout.GetPosAndAngle(i, cardList.Count);
				if (card.IsSelect)
				{
					pos.y = selectCardY;
					rot = 0;
				}
				card.SetHandCardPosAndAngle(pos, rot);
				// Sibling order follows list order first. The second loop then lifts the selected
				// card.
				card.transform.SetSiblingIndex(i);
			}

			//重なり順の制御
			//ライン状になっている場合にHoverが競合して描画順が変わるのを防ぐ
			for (int i = 0; i < cardList.Count; i++)
			{
				var card = cardList[i];
				if (!card.IsSelect) { continue; }
				// The selected card goes last so it draws over its neighbours and overlapping
				// hovers cannot reorder it.
				card.transform.SetAsLastSibling();
			}
		}

		public void MoveCursor(bool isLeft)
		{
			if (isLeft)
			{
				selectIdx--;
				// Wraps around. Moving left from 0 goes to the last card, and moving right past
				// the end goes to 0.
				if (selectIdx < 0) { selectIdx = cardList.Count - 1; }
			}
			else
			{
				selectIdx++;
				if (cardList.Count <= selectIdx) { selectIdx = 0; }
			}

			// The cursor sound plays on every move, wrapped or not.
			SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1));
		}

		/// <summary>
		/// フリータッチボタンのインタラクト切り替え
		/// </summary>
		/// <param name="interactable"></param>
		public void InteractableFreeTouchButton(bool interactable)
		{
			freeTouchButton.interactable = interactable;
		}

		/// <summary>
		/// カードのインタラクト切り替え
		/// </summary>
		/// <param name="interactable"></param>
		public void InteractableCard(bool interactable)
		{
			foreach (var card in cardList)
			{
				card.Interactable = interactable;
			}
		}

		/// <summary>
		/// 指定IDのカードのインタラクト切り替え
		/// </summary>
		/// <param name="id"></param>
		/// <param name="interactable"></param>
		public void InteractableCard(int id, bool interactable)
		{
			var card = cardList.Find(x => x.ID == id);
			// Unknown IDs are ignored. BlackOutCard by ID does the same.
			if (card == null) { return; }
			card.Interactable = interactable;
		}

		/// <summary>
		/// カードの黒塗り状態切り替え
		/// </summary>
		/// <param name="isBlackOut"></param>
		public void BlackOutCard(bool isBlackOut)
		{
			foreach (var card in cardList)
			{
				card.BlackOut(isBlackOut);
			}
		}

		/// <summary>
		/// 指定IDのカードの黒塗り状態切り替え
		/// </summary>
		/// <param name="id"></param>
		/// <param name="isBlackOut"></param>
		public void BlackOutCard(int id, bool isBlackOut)
		{
			var card = cardList.Find(x => x.ID == id);
			if(card == null) { return; }
			card.BlackOut(isBlackOut);
		}

		public void BlackOutFreeTouch(bool isBlackOut)
		{
			freeTouchBlackOutObj.SetActive(isBlackOut);
		}

		public void BlackOutSkipButton(bool isBlackOut)
		{
			skipButtonBlackOutObj.SetActive(isBlackOut);
		}

		public void OnSelectedItem(System.Action<int> action)
		{
			onSelectedItem = action; 
		}

		public void OnClickFreeTouch(System.Action action)
		{
			// Each call adds one more listener. OnClickSkip does the same.
			freeTouchButton.onClick.AddListener(() => { action?.Invoke(); });
		}


		public void OnClickSkip(System.Action action)
		{
			skipButton.onClick.AddListener(() => { action?.Invoke(); });
		}
	}
} //Project.UI
