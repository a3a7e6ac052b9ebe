namespace Project.Db
{
    /// <summary>
    /// アドベンチャースクリプト定数テーブル
    /// </summary>
    public sealed class AdventureScriptConst
    {
        /// <summary>
        /// The column order is the field order of each script row; the enum value is the column
        /// index.
        /// </summary>
        public enum COLUMN
        {
            Command,        // コマンド種類

            ScenarioID,     // 再生するシナリオID
            CharacterID,    // キャラクターID
            Def1,
            Def2,
            Def3,
            Def4,
            TransitionID,   // トランジションID
            StillID,        // 立ち絵ID
            /// <summary>
            /// The four message columns follow the order of LanguageType, from Ja to Zh_CN.
            /// </summary>
            SoundID,        // 再生を行うオーディオクリップID

            MessageJa,      // 日本語メッセージ
            MessageEn,      // 英語メッセージ
            MessageZh_TW,   // 中国語（繁体字）メッセージ
            MessageZh_CN,   // 中国語（簡体字）メッセージ
        }
    }
}
