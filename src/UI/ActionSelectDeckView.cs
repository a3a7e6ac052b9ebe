/*
 * Shows the remaining deck as a scrollable grid of strategy cards that can only be browsed.
 * ApplyParam rebuilds the cards under the scroll content from the ID list, using the int in the
 * tuple as the head ID for character cards, and sizes gridCursor to the card count. The cursor's
 * CurrentIdx is the only record of the selection: hover and the vertical and horizontal moves all
 * go through SetSelectIdx, which sets the cursor and marks only that card as selected. Cursor
 * moves also scroll the card into view through focusScroll and play a move sound only when the
 * index really changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using Framework;
using Project.Common;
using Project.Data;
using Project.Component;
using Project.Db;


namespace Project.UI
{
    /// <summary>
    /// 行動選択の山札の中身を確認する画面
    /// </summary>
	public sealed class ActionSelectDeckView : BaseAnimationView<(int, List<int>)>
    {
        [SerializeField] private Button closeButton;				// 閉じるボタン
        [SerializeField] private StrategyCard cardPrefab = null;    // 戦略カードのプレハブ
        [SerializeField] private ScrollRect scrollRect = null;		// スクロールビュー
        [SerializeField] private SelectContentFocusScroll focusScroll = null;	// スクロールフォーカス
        [SerializeField] private GridMoveableCursor gridCursor = null;			// グリッド上に配置されるカーソル
        [SerializeField] private SpriteAtlas strategyAtlas = null;				// 戦略カードのアトラス
        [SerializeField] private Text remainText = null;                        // 「残り」表示テキスト
        [SerializeField] private Text deckNumText = null;                       // 山札枚数表示テキスト
        [SerializeField] private Text sheetText = null;                         // 「枚」表示テキスト

        /// <summary>
        /// Kept in the same order as the ID list, so an index here matches the grid cursor index.
        /// </summary>
        private List<StrategyCard> cardList = new List<StrategyCard>();			// 戦略カードのリスト


        /// <summary>
        /// 初期化
        /// </summary>
        protected override void OnInit()
        {
            // 戦略カードのプレハブはリストで管理するので非アクティブにしておきます
            cardPrefab.gameObject.SetActive(false);
        }


        /// <summary>
        /// パラメータの適用
        /// </summary>
        /// <param name="param">頭識別子と山札の戦略カードデータ</param>
        public override void ApplyParam( (int, List<int>) param )
        {
            // Cards from any earlier deck are removed first, and gridCursor.Setup below must see
            // the final count.
            foreach ( var oldCard in cardList ) { Destroy( oldCard.gameObject ); }
            cardList.Clear();
            foreach ( var deckCard in param.Item2 )
            {
                // 戦略カードの生成
                var card = Instantiate(cardPrefab, scrollRect.content );
                cardList.Add( card );
                card.gameObject.SetActive( true );

                // マウスでカードにホバー時に呼ばれる処理
                card.OnHoverMouseCursor( () =>
                {
                    if ( !Interactable ) { return; }
                    // The old cursor index is kept so the sound plays only when hovering moves the
                    // cursor to another card.
                    int oldIdx = gridCursor.CurrentIdx;

                    // 選択中のインデックスを計算
                    var selectIdx = cardList.FindIndex( x => x == card );
                    SetSelectIdx( selectIdx );

                    if( oldIdx != gridCursor.CurrentIdx )
                    {
                        SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe( 
                            SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get( MasterSoundSeConst.ROW.CursorMove1 ) );
                    }
                } );

                // 装備可能なカードであれば戦略カードに頭識別子を事前に加えておく
                var data = SingletonMonoBehaviour<DataManager>.I.MasterChapterStrategyCard.Get( deckCard );
                if ( data.IsCharacterCard )
                {
                    // Character cards receive the head ID and use it as the format argument of the
                    // RID to pick their sprite.
                    card.ApplyID( deckCard, param.Item1 );
                    card.AttachCardImage( strategyAtlas.GetSprite( string.Format( data.RID, param.Item1 ) ) );
                }
                else
                { 
                    card.ApplyParam( deckCard );
                    card.AttachCardImage( strategyAtlas.GetSprite( data.RID ) );
                }
            }

            // カードの枚数を表示
            deckNumText.text = param.Item2.Count.ToString();
            SingletonMonoBehaviour<TextManager>.I.AttachText(
                remainText, SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get( MasterActionSelectTextConst.ROW.Remaining ), TextManager.FontType.Common );
            SingletonMonoBehaviour<TextManager>.I.AttachText(
                sheetText, SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get( MasterActionSelectTextConst.ROW.Sheet ), TextManager.FontType.Common );

            // カーソルの初期化
            gridCursor.Setup(cardList.Count);
            gridCursor.CurrentIdx = 0;

            // スクロールビューの初期化
            focusScroll.Reset();
        }


        /// <summary>
        /// 山札表示画面が開く際に呼ばれるメソッド
        /// </summary>
        protected override void OnOpen()
        {
            base.OnOpen();

            // スクロールビューの初期化
            focusScroll.Reset();

            // 最初のカードの表示状態を更新
            SetSelectIdx( 0 );
        }


        /// <summary>
        /// 選択しているカードを設定
        /// </summary>
        /// <param name="idx"></param>
        public void SetSelectIdx(int idx)
        {
            // With an empty deck the cursor and cards are left untouched.
            if (cardList.Count <= 0)
            {
                return;
            }

            // Any out-of-range index, negative ones included, goes to the last card, e.g. with 6
            // cards -1 or 9 both become 5.
            if (idx < 0 || cardList.Count <= idx)
            {
                idx = cardList.Count - 1;
            }

            gridCursor.CurrentIdx = idx;

            // カーソルの位置にいるカードのみ選択中のカードとして扱う
            for (int i = 0; i < cardList.Count; i++)
            {
                cardList[i].SetSelectState(i == idx);
            }
        }


        /// <summary>
        /// カーソルを上下移動させるメソッド
        /// </summary>
        /// <param name="isUp">上移動かどうかのフラグ</param>
        public void MoveVerticalCursor(bool isUp)
        {
            int before = gridCursor.CurrentIdx;

            // gridCursor decides how the move behaves at the grid edges; SetSelectIdx then brings
            // the card highlight into line with the result.
            gridCursor.MoveVertical(isUp);
            SetSelectIdx(gridCursor.CurrentIdx);
            FocusSelectCard();

            if( before != gridCursor.CurrentIdx )
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe( 
                    SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get( MasterSoundSeConst.ROW.CursorMove1 ) );
            }
        }


        /// <summary>
        /// カーソルを左右移動させるメソッド
        /// </summary>
        /// <param name="isLeft">左移動かどうかのフラグ</param>
        public void MoveHorizontalCursor(bool isLeft)
        {
            int before = gridCursor.CurrentIdx;

            // The flag is inverted because MoveHorizontal takes the opposite direction, so isLeft
            // true passes false.
            gridCursor.MoveHorizontal(!isLeft);
            SetSelectIdx(gridCursor.CurrentIdx);
            FocusSelectCard();

            if( before != gridCursor.CurrentIdx )
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe( 
                    SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get( MasterSoundSeConst.ROW.CursorMove1 ) );
            }
        }


        /// <summary>
        /// 選択している戦略カードにフォーカスする処理
        /// </summary>
        private void FocusSelectCard()
        {
            // The focus animation lasts 0.25 seconds. With no cards, nothing is focused.
            if ( cardList.Count <= 0 ) { return; }
            // Scrolls so the card under the cursor comes into view.
            focusScroll.Focus( cardList[ gridCursor.CurrentIdx ].transform as RectTransform, 0.25f );
        }


        /// <summary>
        /// 閉じるボタンクリック時に呼ばれる処理を設定
        /// </summary>
        public void OnClickClose( System.Action action )
        {
            // AddListener appends, so each call adds another handler to the close button.
            closeButton.onClick.AddListener( () => 
            {
                action?.Invoke();
            } );
        }

    }
}
