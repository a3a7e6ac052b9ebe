namespace Project.Db
{
    /// <summary>
    /// コマンド:GetTextData 戦闘時のテキスト定数
    /// </summary>
    public sealed class MasterBattleTextConst
    {
        // カラム名
        public enum COLUMN
        {
            /// <summary>
            /// Column positions are the enum's implicit values, so TextID reads column 0; inserting
            /// a member ahead of it shifts every read.
            /// </summary>
            TextID,				// テキストテーブルID
        }

        // 行名
        public enum ROW
        {
            /// <summary>
            /// Row values are fixed positions in the text table; each must match the row order of
            /// the data, so reordering members changes nothing but renumbering does.
            /// </summary>
            UseCard = 0,														// ユニットカード使用
            Override = 1,													// 突破
            TutorialBattleUnitTypeAffinityMessage1 = 2,						// チュートリアル_弓ユニットタイプ相性表示1
            TutorialBattleUnitTypeAffinityMessage2 = 3,						// チュートリアル_弓ユニットタイプ相性表示2
            TutorialBattleUnitTypeAffinityMessage3 = 4,						// チュートリアル_弓ユニットタイプ相性表示3
            /// <summary>
            /// Adding a row means appending the next value rather than reusing one.
            /// </summary>
            GuideCardInfo = 5,// カード情報
            RangeTypeTutorial_closeRange = 6,							// 射程タイプチュートリアル_近距離 (7: middle, 8: long range follow it)
        }
    }
}
