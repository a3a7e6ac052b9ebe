/*
 * Drives the fanned hand of strategy cards on the action select screen. ApplyParam builds one card
 * per dungeon card ID from the prefab, places it on the fan and wires its hover and click
 * handlers. EnterCardToHand then deals the cards in from the deck position one at a time, and once
 * every card reports WaitHandCard it shows the deck button and switches to CardSelect. From then
 * on Update lays the cards out each frame from currentState and SelectCardIdx, the index that
 * hover, click, SelectNextCard, SelectPrevCard and SetSelectIdx all write. ConfirmSelectCard and
 * CancelSelectCard switch between selecting and the confirmed layout, which has the OK button and
 * reward list. A click is reported only through the callback given to OnDecidedCard.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.U2D;
using Framework;
using Project.Common;
using Project.Db;
using Project.Data;


namespace Project.UI
{
    /// <summary>
    ///	行動選択画面内の戦略カード一覧を操作するクラス
    /// </summary>
	public sealed class ActionSelectCardView : BaseAnimationView<(int headID, List<int> dungeonCardList, List<int> deckCardList)>
    {
        /// <summary>
        /// None is the starting state and makes Update do nothing; ProcEntryHand moves it to
        /// CardSelect once the dealing animation ends.
        /// </summary>
        public enum State
        {
            None,
            CardSelect,		// カード選択状態
            CardConfirm,	// カード決定後状態
        }


        [SerializeField] private ActionSelectIncentiveView incentiveView;		// 報酬一覧
        [SerializeField] private FanLayout fanLayout = null;					// 戦略カード扇用レイアウト情報
        [SerializeField] private StrategyCard cardPrefab = null;				// 戦略カード
        [SerializeField] private Text remainText;                               // 「残り」表示用テキスト
        [SerializeField] private Text remainCardNumText;						// 残りカード枚数表示用テキスト
        [SerializeField] private Text sheetText;                                // 「枚」表示用テキスト
        [SerializeField] private Button okButton = null;						// カード決定用ボタン
        [SerializeField] private GameObject blackOutOKButtonObject;             // OKボタンの暗転用オブジェクト
        [SerializeField] private GameObject deckButtonRoot;                     // 山札ボタンのルートオブジェクト
        [SerializeField] private Button deckButton = null;                      // 山札ボタン
        [SerializeField] private GameObject blackOutDeckButtonObject;           // 山札ボタン用暗転オブジェクト
        [SerializeField] private GameObject blackOutDeckButtonIconObject;       // 山札ボタン用暗転アイコンオブジェクト
        [SerializeField] private SpriteAtlas strategyAtlas = null;				// 戦略カードアトラス
        [SerializeField] private Transform deckTransform = null;				// 山札のTransform
        [SerializeField] private Transform decideCardTrans = null;				// 再生する戦略カードの位置情報
        /// <summary>
        /// Added to the fan y of the selected card in UpdateCardSelectState, so a slot at y 20 is
        /// raised to y 120 with the default.
        /// </summary>
        [SerializeField] private float selectCardOffsetY = 100.0f;				// 戦略選択時のカードのオフセットY座標

        /// <summary>
        /// Kept in the same order as the dungeon card list, so an index here is both the fan slot
        /// and the value held in SelectCardIdx.
        /// </summary>
        private List<StrategyCard> cardList = new List<StrategyCard>();			// 戦略カードのリスト
        private State currentState = State.None;								// 現在の状態
        /// <summary>
        /// Set in ApplyParam from the deck count; while false, SetActiveDeckButton hides the deck
        /// button whatever it is asked.
        /// </summary>
        private bool existsDeckCard = false;                                     // 手札に加えるカードが残っているかのフラグ

        /// <summary> 選択中もしくはカードを決定した番号を取得 </summary>
        public int SelectCardIdx { get; private set; } = -1;  

        /// <summary>
        /// 選択中もしくはカードを決定した戦略カードを取得
        /// </summary>
        public StrategyCard SelectCard
		{
            get
			{
                // Null while nothing is selected (the initial -1) or when the index is past the
                // list, for example after ApplyParam rebuilt a shorter hand.
                if (SelectCardIdx < 0 || cardList.Count <= SelectCardIdx)
                {
                    return null;
                }

                return cardList[SelectCardIdx];
            }
		}

        /// <summary>
        /// Holds one handler only: OnDecidedCard replaces it rather than adding, and the click
        /// handler invokes it null-safely.
        /// </summary>
        private System.Action<int, StrategyCard> onDecidedCard;                  // 戦略カード選択時に呼ばれる処理


        #region 通常メソッド

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void OnInit()
        {
            // 戦略カードのプレハブはリストで管理するので非アクティブにしておきます
            cardPrefab.gameObject.SetActive(false);

            // 報酬一覧の非表示
            incentiveView.gameObject.SetActive(false);

            // 決定ボタンの非表示
            okButton.gameObject.SetActive( false );

            // 山札ボタン非表示
            SetActiveDeckButton( false );
        }


        /// <summary>
        /// 行動選択戦略カードビュー画面が開かれた際に呼ばれるメソッド
        /// </summary>
        protected override void OnOpen()
        {
        }


        /// <summary>
        /// パラメータの適用
        /// </summary>
        /// <param name="param">画面に渡されたパラメータ</param>
        public override void ApplyParam((int headID, List<int> dungeonCardList, List<int> deckCardList) param )
        {
            // "D2" pads to two digits, so 7 cards show as "07"; a count of 100 or more keeps all
            // its digits.
            existsDeckCard = param.deckCardList.Count > 0;
            remainCardNumText.text = param.deckCardList.Count.ToString( "D2" );

            // Cards from any earlier call are removed first, so a second call on the same view
            // does not keep the old cards and indexes start again from the new ones.
            foreach ( var oldCard in cardList ) { Destroy( oldCard.gameObject ); }
            cardList.Clear();
            // The loop index i is the fan slot passed to GetPosAndAngle together with the total
            // count.
            for ( int i = 0; i < param.dungeonCardList.Count; i++ )
            {
                // 戦略カードの生成とカードリストへの登録
                var card = Instantiate(cardPrefab, fanLayout.Root);
                cardList.Add( card );
                card.gameObject.SetActive( true );

                // マウスでカードにホバー時に呼ばれる処理
                card.OnHoverMouseCursor( () =>
                {
                    // Interactable is the view-wide flag from the base class; ConfirmSelectCard
                    // clears it, so hovering does nothing while a card is confirmed.
                    if( !Interactable ) { return; }

                    // The previous index is kept so the draw sound plays only when hovering moves
                    // the selection to a different card, not on every repeated hover of the same
                    // one.
                    int before = SelectCardIdx;
                    // The index is looked up when the event fires instead of capturing i, so it is
                    // the card's position in cardList at that moment.
                    SelectCardIdx = cardList.FindIndex( x => x == card );
                    if( before != SelectCardIdx ) {
                        SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe( SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get( MasterSoundSeConst.ROW.CardDraw ) );
                    }
                } );

                // マウスでカードをクリック時に呼ばれる処理
                card.OnClick( () =>
                {
                    if( !Interactable ) { return; }

                    // A click only records the index and reports it; the state change is left to
                    // the caller, for example by calling ConfirmSelectCard.
                    SelectCardIdx = cardList.FindIndex( x => x == card );
                    onDecidedCard?.Invoke( SelectCardIdx, card );
                } );

                // 装備可能なカードであれば戦略カードに頭識別子を事前に加えておく
                var data = SingletonMonoBehaviour<DataManager>.I.MasterChapterStrategyCard.Get( param.dungeonCardList[i] );
                // For character cards the RID is used as a format string with the head ID, so the
                // sprite name depends on the head; other cards use the RID as it is.
                if ( data.IsCharacterCard )
                {
                    card.ApplyID( param.dungeonCardList[ i ], param.headID );
                    card.AttachCardImage( strategyAtlas.GetSprite( string.Format( data.RID, param.headID ) ) );
                }
                else
                { 
                    card.ApplyParam( param.dungeonCardList[i] );
                    card.AttachCardImage( strategyAtlas.GetSprite( data.RID ) );
                }

                // 戦略カードに向かう扇の座標情報を取得
                var result = fanLayout.GetPosAndAngle(i, param.dungeonCardList.Count);
                var pos = result.pos;
                var angle = result.angle;

                // 戦略カードを移動状態に
                card.SetMovePosAndAngle(pos, angle);
            }

            // The "remaining" and "sheet" labels take their text from the master action select
            // text table in the common font.
            SingletonMonoBehaviour<TextManager>.I.AttachText(
                remainText, SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get( MasterActionSelectTextConst.ROW.Remaining ), TextManager.FontType.Common );
            SingletonMonoBehaviour<TextManager>.I.AttachText(
                sheetText, SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get( MasterActionSelectTextConst.ROW.Sheet ), TextManager.FontType.Common );

        }


        /// <summary>
        /// 報酬一覧に戦略カードを適用
        /// NOTE : 適用する処理に関しては領域をまたがるので別メソッドで行う
        /// </summary>
        public void ApplyStrategyCard( StrategyCard card, (int rewardMoney, bool options, List<UnitData> unitList) rewardInfo )
        {
            // Forwards to the reward list, which rebuilds its rows for this card's type.
            incentiveView.ApplyStrategyCard( card, rewardInfo );
        }


        /// <summary>
        /// カードのInteractable状態を設定
        /// </summary>
        /// <param name="interactable"></param>
        public void InteractableCard( bool interactable )
        {
            // Sets each card's own flag, which is separate from the view-wide Interactable checked
            // by the hover and click handlers.
            foreach( var card in cardList )
            {
                card.Interactable = interactable;
            }
        }


        /// <summary>
        /// 指定したカードのInteractable状態を設定
        /// </summary>
        /// <param name="interactable"></param>
        public void InteractableCard( int idx, bool interactable )
		{
            // An out-of-range index is ignored without error.
            if (idx < 0 || cardList.Count <= idx)
            {
                return;
            }

            cardList[idx].Interactable = interactable;
		}


        /// <summary>
        /// 更新処理
        /// </summary>
        private void Update()
        {
            // 状態ごとに更新処理を変える
            switch (currentState)
            {
                // With state None no case matches, so cards keep whatever target they were last
                // given.
                case State.CardSelect:
                    UpdateCardSelectState();
                    break;

                case State.CardConfirm:
                    UpdateCardConfirmState();
                    break;
            }
        }


        /// <summary>
        /// カード選択状態
        /// 更新処理
        /// </summary>
        private void UpdateCardSelectState()
		{
            // Targets are recomputed every frame, so a change to SelectCardIdx moves the cards on
            // the next Update without any other call.
            for (int i = 0; i < cardList.Count; i++)
            {
                var card = cardList[i];

                // 選択中のカードかを設定
                card.SetSelectState(i == SelectCardIdx); // 選択されていれば持ち上げ状態に

                // 戦略カードの扇に配置される座標情報
                var result = fanLayout.GetPosAndAngle(i, cardList.Count);
                var pos = result.pos;
                var angle = result.angle;

                // 状態に応じた座標情報に変更
                if (card.IsSelect)
                {
                    // The selected card is lifted and straightened, e.g. a fan slot at y 20 and 12
                    // degrees becomes y 120 at 0 degrees.
                    pos.y += selectCardOffsetY;
                    angle = 0.0f;
                }

                // 戦略カードの座標とサイズを適用
                card.SetMovePosAndAngle(pos, angle);

                // 後から生成したカードが前面に表示されるようにする
                card.transform.SetSiblingIndex(i);
            }

            // 選択中のカードが最前面に表示されるようにする
            for (int i = 0; i < cardList.Count; i++)
            {
                var card = cardList[i];
                if (card.IsSelect)
                {
                    card.transform.SetAsLastSibling();
                }
            }
        }


        /// <summary>
        /// カード決定状態
        /// 更新処理
        /// </summary>
        private void UpdateCardConfirmState()
        {
            // Every card is sent to the same decide position at angle 0, so they stack there and
            // only the sibling order decides which is visible.
            for (int i = 0; i < cardList.Count; i++)
            {
                var card = cardList[i];

                // 所定の座標とサイズに戦略カードを配置
                card.SetMovePosAndAngle(decideCardTrans.localPosition, 0.0f);

                // 後から生成したカードが前面に表示されるようにする
                card.transform.SetSiblingIndex(i);
            }

            // 選択中のカードが最前面に表示されるようにする
            for (int i = 0; i < cardList.Count; i++)
            {
                // The card still marked selected from the CardSelect state ends up drawn on top of
                // the stack.
                var card = cardList[i];
                if (card.IsSelect)
                {
                    card.transform.SetAsLastSibling();
                }
            }
        }



        /// <summary>
        /// カードを決定する
        /// </summary>
        public void ConfirmSelectCard()
		{
            // カードの操作を封鎖
            Interactable = false;

            // カード決定後状態にする
            currentState = State.CardConfirm;

            // 決定ボタンの表示
            okButton.gameObject.SetActive(true);

            // 山札ボタンの非表示
            SetActiveDeckButton( false );

            // 報酬一覧の表示
            incentiveView.gameObject.SetActive(true);
        }


        /// <summary>
        /// カードの決定をキャンセル
        /// </summary>
        public void CancelSelectCard()
		{
            // カードの操作を適用
            Interactable = true;

            // カード選択状態にする
            currentState = State.CardSelect;

            // 決定ボタンの非表示
            okButton.gameObject.SetActive( false );

            // 山札ボタンの表示
            SetActiveDeckButton( true );

            // 報酬一覧の非表示
            incentiveView.gameObject.SetActive( false );
		}


        /// <summary>
        /// 戦略カードの選択カードを設定
        /// </summary>
        /// <param name="idx"></param>
        public void SetSelectIdx( int idx )
        {
            // Clamps into range, e.g. with 5 cards -3 becomes 0 and 9 becomes 4; with no cards 0
            // becomes -1, which SelectCard treats as no selection.
            if( idx < 0 )
            {
                idx = 0;
            }
            else if( cardList.Count <= idx )
            {
                idx = cardList.Count - 1;
            }

            SelectCardIdx = idx;
        }


        /// <summary>
        /// 次のカードを選択する
        /// </summary>
        public void SelectNextCard()
        {
            // With zero or one card there is nothing to move to, so neither the index nor the
            // sound changes.
            if (cardList.Count <= 1)
            {
                return;
            }

            // Wraps forward: with 4 cards index 3 becomes 4 and then 0; from -1 the first card is
            // selected.
            SelectCardIdx++;
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe( SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get( MasterSoundSeConst.ROW.CardDraw ) );

            if (cardList.Count <= SelectCardIdx)
            {
                SelectCardIdx = 0;
            }
        }


        /// <summary>
        /// 前のカードを選択する
        /// </summary>
        public void SelectPrevCard()
        {
            if (cardList.Count <= 1)
            {
                return;
            }

            // Wraps backward: index 0 becomes the last card, and from -1 the step to -2 also lands
            // on the last card.
            SelectCardIdx--;
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe( SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get( MasterSoundSeConst.ROW.CardDraw ) );
            if (SelectCardIdx < 0)
            {
                SelectCardIdx = cardList.Count - 1;
            }
        }


        /// <summary>
        /// 山札ボタンのInteractable状態を設定
        /// </summary>
        /// <param name="interactable">操作可能かのフラグ</param>
        public void InteractableDeckButton( bool interactable )
        {
            deckButton.interactable = interactable;
        }


        /// <summary>
        /// 山札ボタンのアクティブ状態を設定
        /// </summary>
        /// <param name="isActive">アクティブ状態かのフラグ</param>
        private void SetActiveDeckButton( bool isActive )
        {
            // The deck flag takes priority, so callers such as CancelSelectCard never show the
            // button when the deck is empty.
            if( !existsDeckCard ) { isActive = false; }
            deckButtonRoot.SetActive( isActive );
        }


        /// <summary>
        /// 手札を入手するフェーズ開始
        /// </summary>
        public void EnterCardToHand()
        {
            // Returns at once; the dealing runs as a coroutine on this object and ends by
            // switching to CardSelect.
            StartCoroutine( ProcEntryHand() );
        }


        /// <summary>
        /// 手札を入手するフェーズ
        /// </summary>
        private IEnumerator ProcEntryHand()
		{
            for (int i = 0; i < cardList.Count; i++)
			{
                // Card animations run in parallel with a 0.15 second stagger, so with 5 cards the
                // last one starts 0.6 seconds after the first.
                StartCoroutine( cardList[ i ].EnterToHandCard( deckTransform.localPosition ) );
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe( SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get( MasterSoundSeConst.ROW.CardDraw ) );
                yield return new WaitForSeconds( 0.15f );
            }

            // 良い感じのタイミングまで待つ
            while( IsCardEntryToHand() ) { yield return null; }

            // 操作可能化
            SetActiveDeckButton( true );

            // カード選択
            currentState = State.CardSelect;
        }


        /// <summary>
        /// 手札を入手するフェーズに移行中かを取得
        /// </summary>
        /// <returns></returns>
        public bool IsCardEntryToHand()
        {
            // True while any card has not yet reached WaitHandCard, so it turns false only when
            // all of them have.
            for( int i = 0; i < cardList.Count; i++ )
            {
                if ( cardList[i].CurrentState != StrategyCard.State.WaitHandCard )
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// 画面全体の暗転オブジェクトの表示を設定
        /// </summary>
        public void SetActiveCardViewBlackOutObject( bool isBlackOut )
        {
            SetActiveOKButtonBlackOutObject( isBlackOut );
            SetActiveCardBlackOutObject( isBlackOut );
            SetActiveDeckButtonBlackOutObject( isBlackOut );
        }


        /// <summary>
        /// OKボタン用暗転オブジェクトのアクティブ状態を設定
        /// </summary>
        /// <param name="isBlackOut"></param>
        public void SetActiveOKButtonBlackOutObject( bool isBlackOut )
        {
            blackOutOKButtonObject.SetActive( isBlackOut );
        }


        /// <summary>
        /// 山札ボタン用暗転オブジェクトのアクティブ状態を設定
        /// </summary>
        /// <param name="isBlackOut"></param>
        public void SetActiveDeckButtonBlackOutObject( bool isBlackOut )
        {
            blackOutDeckButtonObject.SetActive( isBlackOut );
            blackOutDeckButtonIconObject.SetActive( isBlackOut );

            // Text beside the deck button is greyed together with its blackout objects and set
            // back to white when the blackout ends.
            var targetTextColor = ( isBlackOut ) ? Color.gray : Color.white;
            remainText.color = targetTextColor;
            remainCardNumText.color = targetTextColor;
            sheetText.color = targetTextColor;
        }


        /// <summary>
        /// カード一覧用暗転オブジェクトのアクティブ状態を設定
        /// </summary>
        /// <param name="isBlackOut"></param>
        public void SetActiveCardBlackOutObject( bool isBlackOut )
        {
            for( int i = 0; i < cardList.Count; i++ )
            {
                cardList[i].SetActiveBlackOutObject( isBlackOut );
            }
        }


        /// <summary>
        /// 戦略カードを決定した際に呼ばれる処理を設定
        /// </summary>
        /// <param name="action">処理</param>
        public void OnDecidedCard( System.Action<int, StrategyCard> action )
        {
            onDecidedCard = action;
        }
    

        /// <summary>
        /// 山札ボタンクリック時に呼ばれる処理を設定
        /// </summary>
        /// <param name="action">処理</param>
        public void OnClickDeck( System.Action action )
        {
            // AddListener appends, so each call adds another handler and earlier ones keep
            // running.
            deckButton.onClick.AddListener( () => 
            {
                action?.Invoke();
            } );
        }


        /// <summary>
        /// 決定ボタンクリック時に呼ばれる処理を設定
        /// </summary>
        /// <param name="action">処理</param>
        public void OnClickOk( System.Action action )
        {
            // As with the deck button, repeated calls stack handlers on the OK button.
            okButton.onClick.AddListener( () => 
            {
                action?.Invoke();
            } );
        }

        #endregion
    }
}
