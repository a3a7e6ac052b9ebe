/*
 * Holds game-wide constants: a 1920x1080 reference screen size, clear rank, language and unit type
 * codes, and upper limits for counts, levels, money, decks and chapters.
 */
using UnityEngine;
using Framework;

namespace Project.Define
{
    /// <summary>
    /// ゲーム設定
    /// </summary>
    public sealed class GameConfig
    {
        /// <summary>
        /// ConfigScene passes this size to Screen.SetResolution when window mode is toggled.
        /// </summary>
        public static readonly Vector2 ScreenSize = new Vector2(1920f, 1080f);

        /// <summary>
        /// None takes the value 0, so a default-initialised rank means no rank, and S through D
        /// follow as 1 to 5.
        /// </summary>
        public enum ClearRank
        {
            None,
            S, A, B, C, D,
        }

        public enum LanguageType
        {
            /// <summary>
            /// Explicit values bind each language to a fixed number, so reordering the members
            /// keeps their codes.
            /// </summary>
            None = 0,
            Ja = 1,
            En = 2,
            Zh_TW = 3,
            Zh_CN = 4,
        }

        /// <summary>
        /// Unit type IDs as stored in the unit data (MasterUnit.UnitTypeID, MasterUnitType.ID).
        /// </summary>
        public enum UnitType
        {
            Walker = 1,
            Flyer = 2,
            Rider = 3,
            Heavy = 4,
        }

        // パラメーター上限定義
        public static int CharacterNumMax = 10;
        /// <summary>
        /// These limits are static fields rather than constants, so any code can change them at
        /// runtime.
        /// </summary>
        public static int CharacterLevelMax = 5;
        public static int PlayerRankMax = 20;
        public static int UnitLevelMax = 40;
        public static int DeckNumMax = 20;
        public static int MoneyMax = 999999;

        public static int StrategyDeckMaxSize = 32;

        // チャプター最大数
        public static int ChapterMax = 3;

        // プロローグ用ADVシナリオID
        public static int PrologueAdvID = 1;

        // イベント最大数
        public static int EventCountMax = 3;
    }
}
