namespace Project.Db
{
    /// <summary>
    /// マスター行動選択テキスト定数テーブル
    /// </summary>
    public sealed class MasterActionSelectTextConst
    {
        /// <summary>
        /// Every row has a single column, the TextID that is looked up for display.
        /// </summary>
        public enum COLUMN
        {
            TextID,         // テキストID
        }

        /// <summary>
        /// Rows are read by position from 0. Inserting an entry shifts every later row, so new
        /// entries go at the end.
        /// </summary>
        public enum ROW
        {
            Title = 0,                      // タイトル
            Remaining,                      // 残り
            Sheet,                          // 冊
            IncentiveGold,                  // 財源
            IncentiveAvailableUnitCard,     // 任命
            IncentiveCharaLevelUp,          // 脳筋
            IncentiveChapterClear,          // 温情
            IncentivePunishment,            // 処罰
            IncentiveUnitCardBuy,           // カードを追加購入
            IncentiveUnitCardUpgrade,       // カードを強化
            IncentiveUnitCardDelete,        // カードを削除
            IncentiveChoice,                // おみくじ
            IncentiveOneChoice,             // 献身
            IncentiveCampSearching,         // 野営
            IncentiveCampUpgrade,           // 装備強化
            IncentiveCampDelete,            // 装備削除
            /// <summary>
            /// The six tutorial messages are kept next to each other, in the order they are shown.
            /// </summary>
            TutorialStrategyCardMessage1,   // チュートリアル説明文1
            TutorialStrategyCardMessage2,   // チュートリアル説明文2
            TutorialStrategyCardMessage3,   // チュートリアル説明文3
            TutorialStrategyCardMessage4,   // チュートリアル説明文4
            TutorialStrategyCardMessage5,   // チュートリアル説明文5
            TutorialStrategyCardMessage6,   // チュートリアル説明文6
            /// <summary>
            /// StrategyCardTutorialDialog reads one row per strategy card type from here on, so it
            /// names the first of the six tutorial messages above.
            /// </summary>
            NormalChapter_StrategyCardInfo05 = TutorialStrategyCardMessage1,
        }
    }
}
