/*
 * Decides whether a shop action (buy, reload, upgrade, delete) may go ahead, returning the first
 * failing reason or None. Each check reads the cached game state from DataManager. Money is always
 * checked first, so when several conditions fail the caller sees MoneyNotEnough.
 */
namespace Project.App.Shop
{
    using Framework;
    using Project.Common;
    using Project.Define;
    using Project.Data;

    /// <summary>ショップのエラー取得用クラス</summary>
    public static class ShopErrorChecker
    {
        /// <summary>エラーの種類</summary>
        public enum ErrorType
        {
            /// <summary>なし</summary>
            None,
            /// <summary>デッキがいっぱい</summary>
            DeckFull,
            /// <summary>所持金が足りない</summary>
            MoneyNotEnough,
            /// <summary>レベルが最大</summary>
            LevelMax,
            /// <summary>削除するためのデッキ枚数が足りない</summary>
            DeckNotEnough,
        }

        /// <summary>
        /// Money is compared with Price before the deck, so Money 80, Price 100 and a full deck
        /// yields MoneyNotEnough, not DeckFull; Money equal to Price passes.
        /// </summary>
        public static ErrorType CheckBuyError(ShopProductData data)
        {
            GameCacheData game = DataManager.I.Cache.Game;

            // お金チェック
            if (game.Money < data.Price)
            {
                return ErrorType.MoneyNotEnough;
            }

            // デッキ数チェック
            if (game.BattleDeck.IsFull)
            {
                return ErrorType.DeckFull;
            }

            return ErrorType.None;
        }

        /// <summary>
        /// Reload only needs enough money; no deck state is consulted.
        /// </summary>
        public static ErrorType CheckReloadError(int price)
        {
            if (DataManager.I.Cache.Game.Money < price)
            {
                return ErrorType.MoneyNotEnough;
            }

            return ErrorType.None;
        }

        public static ErrorType CheckUpgradeError(int price, int unitLevel)
        {
            if (DataManager.I.Cache.Game.Money < price)
            {
                return ErrorType.MoneyNotEnough;
            }

            // Reached only once money suffices; a unitLevel at or above GameConfig.UnitLevelMax
            // gives LevelMax, e.g. max 5 and level 5 is refused.
            if (GameConfig.UnitLevelMax <= unitLevel)
            {
                return ErrorType.LevelMax;
            }

            return ErrorType.None;
        }

        public static ErrorType CheckDeleteError(int price)
        {
            GameCacheData game = DataManager.I.Cache.Game;

            // お金チェック
            if (game.Money < price)
            {
                return ErrorType.MoneyNotEnough;
            }

            // デッキ数チェック
            if (!game.BattleDeck.CanDelete)
            {
                return ErrorType.DeckNotEnough;
            }

            return ErrorType.None;
        }
    }
}
