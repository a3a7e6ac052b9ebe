/*
 * Builds the reward list shown for a chosen strategy card. ApplyStrategyCard destroys the previous
 * rows, reads the card's type from master data and clones message, money and unit row prefabs into
 * the same parent as the prefabs. The prefabs are hidden in Awake and act only as templates, and
 * the clones are tracked in itemList so the next call can remove them. Each LateUpdate resizes the
 * background to the content height plus a margin.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Project.Common;
using Project.Db;
using Project.Data;


namespace Project.UI
{
    /// <summary>
    ///	行動選択画面内の報酬一覧を操作するクラス
    /// </summary>
	public sealed class ActionSelectIncentiveView : MonoBehaviour
    {
        [SerializeField] private RectTransform bgImageRectTransform = null;             // 報酬一覧背景イメージのRectTransform
        [SerializeField] private RectTransform fitterRectTransform = null;              // 報酬一覧コンテンツ領域のRectTransform
        [SerializeField] private ActionSelectIncentiveMessageListItem messageItemPrefab = null;         // メッセージのプレハブ
        [SerializeField] private ActionSelectIncentiveMoneyListItem moneyItemPrefab = null;             // 金額のプレハブ
        [SerializeField] private ActionSelectIncentiveUnitListItem unitItemPrefab = null;              // ユニットカードチェンジのプレハブ
        /// <summary>
        /// Added to the content height for the background, e.g. content 300 high gives a background
        /// 370 high.
        /// </summary>
        [SerializeField] private float space = 70.0f;                                                  // 背景イメージとマージン

        /// <summary>
        /// Holds only the clones, never the template prefabs, so clearing it never destroys the
        /// templates.
        /// </summary>
        private List<GameObject> itemList = new List<GameObject>();             // 報酬一覧に生成するメッセージアイテム


        /// <summary>
        /// 画面に入った時に呼ばれます
        /// </summary>
        private void Awake()
        {
            // アクティブ状態を非アクティブにしておきます
            messageItemPrefab.gameObject.SetActive( false );
            moneyItemPrefab.gameObject.SetActive( false );
            unitItemPrefab.gameObject.SetActive( false );
        }


        /// <summary>
        /// 後レンダリング
        /// メッセージのプレハブがUIDesignerによって位置が変わるので、背景画像のサイズ設定を後レンダリング内でします
        /// </summary>
        private void LateUpdate()
        {
            // Only the height follows the content; the background keeps its width.
            var bgSize = bgImageRectTransform.sizeDelta;
            bgSize.y = fitterRectTransform.sizeDelta.y + space;
            bgImageRectTransform.sizeDelta = bgSize;
        }

        #region 通常メソッド


        /// <summary>
        /// 戦略カードを報酬一覧に適用
        /// </summary>
        public void ApplyStrategyCard( StrategyCard card, (int rewardMoney, bool options, List<UnitData> unitList) rewardInfo  )
		{
            // リストの削除
            foreach ( var item in itemList )
			{
                // Destroy takes effect at the end of the frame, while the list is emptied at once,
                // so new rows are tracked from a clean list.
                Destroy( item );
			}

            itemList.Clear();

            // 戦略カードの種類によって生成
            var cardData = SingletonMonoBehaviour<DataManager>.I.MasterChapterStrategyCard.Get( card.ID );
            // The type comes from master data for card.ID; a type with no case here leaves the
            // list empty.
            switch ( cardData.Type )
            {
                // 通常戦闘カード/エリート戦闘カード
                case MasterChapterStrategyCard.CardType.NormalBattle:
                case MasterChapterStrategyCard.CardType.EliteBattle:

                    // 入手金額の描画
                    if ( rewardInfo.rewardMoney > 0 )
                    {
                        AddMoneyItem(rewardInfo.rewardMoney);
                    }


                    // 入手ユニットカードの描画
                    AddMessageItem( SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get( MasterActionSelectTextConst.ROW.IncentiveAvailableUnitCard ) );
                    // The unit heading and row are added whatever unitList holds.
                    AddUnitItem( rewardInfo.unitList );

                    break;


                // ボスカード
                case MasterChapterStrategyCard.CardType.BossBattle:

                    AddMessageItem(SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get(MasterActionSelectTextConst.ROW.IncentiveChapterClear));
                    AddMessageItem(SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get(MasterActionSelectTextConst.ROW.IncentivePunishment));
                    // The options flag adds the level-up row after the two fixed boss rows.
                    if ( rewardInfo.options )
                    {
                        AddMessageItem(SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get(MasterActionSelectTextConst.ROW.IncentiveCharaLevelUp));
                    }

                    break;


                // ショップカード
                case MasterChapterStrategyCard.CardType.Shop:

                    AddMessageItem(SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get(MasterActionSelectTextConst.ROW.IncentiveChoice));
                    AddMessageItem(SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get(MasterActionSelectTextConst.ROW.IncentiveUnitCardBuy));
                    AddMessageItem(SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get(MasterActionSelectTextConst.ROW.IncentiveUnitCardUpgrade));
                    AddMessageItem(SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get(MasterActionSelectTextConst.ROW.IncentiveUnitCardDelete));

                    break;


                // キャンプカード
                case MasterChapterStrategyCard.CardType.Camp:

                    AddMessageItem(SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get(MasterActionSelectTextConst.ROW.IncentiveOneChoice));
                    AddMessageItem(SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get(MasterActionSelectTextConst.ROW.IncentiveCampSearching));
                    AddMessageItem(SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get(MasterActionSelectTextConst.ROW.IncentiveCampUpgrade));
                    AddMessageItem(SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get(MasterActionSelectTextConst.ROW.IncentiveCampDelete));

                    break;


                // イベントカード
                case MasterChapterStrategyCard.CardType.Event:

                    // キャラクターレベルアップの有無
                    if ( rewardInfo.options )
                    {
                        AddMessageItem(SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get(MasterActionSelectTextConst.ROW.IncentiveCharaLevelUp));
                    }

                    // 入手金額
                    if ( rewardInfo.rewardMoney > 0 )
                    {
                        AddMoneyItem(rewardInfo.rewardMoney);
                    }

                    // 入手ユニットカード
                    AddMessageItem( SingletonMonoBehaviour<DataManager>.I.MasterActionSelectText.Get( MasterActionSelectTextConst.ROW.IncentiveAvailableUnitCard ) );
                    AddUnitItem( rewardInfo.unitList );
                    break;
            }
        }


        /// <summary>
        /// メッセージアイテムに文章を割り当てる
        /// </summary>
        /// <param name="textId">文章のID</param>
		private void AddMessageItem( int textId )
		{
            // メッセージアイテムの生成
            var item = Instantiate(messageItemPrefab.gameObject, messageItemPrefab.transform.parent);
            item.GetComponent<ActionSelectIncentiveMessageListItem>().ApplyTextID( textId );
            item.SetActive(true);
            itemList.Add(item);
        }


        /// <summary>
        /// 金額アイテムに入手金額を割り当る
        /// </summary>
        /// <param name="money">入手金額</param>
        private void AddMoneyItem(int money )
        {
            // 金額アイテムの生成
            var item = Instantiate(moneyItemPrefab.gameObject, moneyItemPrefab.transform.parent);
            // The amount is applied before activation, just as the message text is.
            item.GetComponent<ActionSelectIncentiveMoneyListItem>().ApplyMoney(money);
            item.SetActive(true);
            itemList.Add(item);
        }


        /// <summary>
        /// ユニットカードチェンジアイテムに入手ユニットカードを割り当てる
        /// </summary>
        /// <param name="unitList">入手ユニットカードリスト</param>
        private void AddUnitItem(List<UnitData> unitList)
        {
            // ユニットカードチェンジアイテムの生成
            var item = Instantiate(unitItemPrefab.gameObject, unitItemPrefab.transform.parent);
            // The whole unit list goes to a single row rather than one row per unit.
            item.GetComponent<ActionSelectIncentiveUnitListItem>().ApplyUnitList(unitList);
            item.SetActive(true);
            itemList.Add(item);   
        }

        #endregion
    }
}
