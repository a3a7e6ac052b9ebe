using System;
using System.Collections.Generic;
using System.Linq;
using Project.Common;
using Project.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Shop, camp, reward and battle deck, each through the game's own scene classes over master tables written here.</summary>
    public class ShopCampRewardTests : StandInFixture
    {
        public ShopCampRewardTests()
        {
            this.UseOwnResources();
            WriteUnitTables();
        }

        private static object[] Ints(params int[] cells) => cells.Cast<object>().ToArray();

        /// <summary>Units 1 to 3 (rarity common, price 100 each); 1 and 2 unlocked from the start, 3 not usable.</summary>
        private void WriteUnitTables()
        {
            var ids = new[] { 1, 2, 3 };
            WriteTable("db_mst_unit", ids.Select(id => { var r = new int[25]; r[0] = id; r[3] = id == 3 ? 2 : 1; r[4] = 1; r[6] = 1; r[8] = 1; r[16] = 1; r[22] = 100; return Ints(r); }).ToArray());
            WriteTable("db_mst_unit_ability", ids.Select(id => Ints(new[] { id }.Concat(new int[12]).ToArray())).ToArray());
            WriteTable("db_mst_unit_type", new object[] { 1, "BattleUnit", 0, 0, 0 });
            WriteTable("db_mst_unit_resource", ids.Select(id => new object[] { id, 0, 0, "skin", "wait", "move", "attack", "damage", "death", "overheat", 0, 0, 0, 0 }).ToArray());
            WriteTable("db_mst_unit_life", ids.Select(id => Ints(new[] { id }.Concat(Enumerable.Repeat(1000, 40)).ToArray())).ToArray());
            WriteTable("db_mst_unit_power", ids.Select(id => Ints(new[] { id }.Concat(Enumerable.Repeat(100, 40)).ToArray())).ToArray());
            WriteTable("db_mst_unit_unlock_condition", Ints(1, 1, 1, 0), Ints(2, 0, 0, 0));
            foreach (var type in new[] { "db_mst_unit_rarity", "db_mst_unit_range_type", "db_mst_unit_attack_type", "db_mst_unit_speed_type" })
                WriteTable(type, Enumerable.Range(0, 5).Select(v => Ints(v, 101)).ToArray());
            // Chapter 1 of character 1 against 2: shop 1, camp 1.
            // Every text row points at text 101; each character's voices are its quit voice.
            foreach (var text in new[] { "db_mst_common_text", "db_mst_shop_text", "db_mst_camp_text" })
                WriteTable(text, Enumerable.Range(0, 40).Select(_ => Ints(101)).ToArray());
            WriteTable("db_mst_system_voice", Enumerable.Range(1, 10).Select(c => Ints(new[] { c }.Concat(Enumerable.Repeat(c * 10 + 3, 18)).ToArray())).ToArray());
            WriteTable("db_mst_chapter_table", Ints(1, 1, 1, 3, 2, 0, 0, 0, 0, 0, 0, 1, 1, 0));
        }

        private static void StartRun(int money, params int[] units)
        {
            var game = DataManager.I.Cache.Game;
            game.SetCharacterID(1);
            game.SetChapter(1);
            game.AddMoney(money);
            foreach (var id in units) game.AddUnit(id, 1);
        }

        [Fact]
        public void ShopStocksUnlockedUnitsWithOneHalfPriceCardAndRefusesWhatMoneyCannotPay()
        {
            // Shop 1: 4 cards, restock 50 (+10), upgrade 30 (+5), delete 40 (+20); rarity all common; unit table 1 holds units 1 to 3.
            WriteTable("db_mst_shop_table", Ints(1, 4, 50, 10, 30, 5, 40, 20, 1, 1, 1, 1, 1));
            WriteTable("db_mst_shop_rarity_lot_table", Ints(1, 1, 0, 0, 0));
            WriteTable("db_mst_shop_unit_table", Ints(1, 1), Ints(1, 2), Ints(1, 3));
            Boot();
            StartRun(60, 1, 2);
            TutorialManager.I.Finish(TutorialManager.TutorialType.Shop);
            var scene = Enter<ShopScene>(Framework.BaseScene.SceneID.Shop);

            // Unit 3 is not usable, so it is never stocked; the first stock has one card at half price.
            Assert.Equal(4, scene.ProductList.Count);
            Assert.DoesNotContain(scene.ProductList, p => p.UnitData.ID == 3);
            Assert.Equal(50, scene.ProductList.Single(p => p.IsSale).Price);
            Assert.All(scene.ProductList.Where(p => !p.IsSale), p => Assert.Equal(100, p.Price));

            // Buying a full-price card with 60 is refused before any dialog: nothing is paid, added or sold out.
            var buy = (Action<Project.Data.ShopProductData>)Field(scene.Input, "onBuyCard");
            var card = scene.ProductList.First(p => !p.IsSale);
            buy(card);
            Assert.Equal(60, DataManager.I.Cache.Game.Money);
            Assert.False(card.IsSoldOut);
            Assert.Equal(2, DataManager.I.Cache.Game.BattleDeck.UnitList.Count);

            // The checks the upgrade and delete pages run: money first, then the level cap and the last card.
            Assert.Equal(Project.App.Shop.ShopErrorChecker.ErrorType.MoneyNotEnough, Project.App.Shop.ShopErrorChecker.CheckUpgradeError(61, Project.Define.GameConfig.UnitLevelMax));
            Assert.Equal(Project.App.Shop.ShopErrorChecker.ErrorType.LevelMax, Project.App.Shop.ShopErrorChecker.CheckUpgradeError(60, Project.Define.GameConfig.UnitLevelMax));
            Assert.Equal(Project.App.Shop.ShopErrorChecker.ErrorType.None, Project.App.Shop.ShopErrorChecker.CheckDeleteError(60));
            DataManager.I.Cache.Game.BattleDeck.DeleteUnit(DataManager.I.Cache.Game.BattleDeck.UnitList[0]);
            Assert.Equal(Project.App.Shop.ShopErrorChecker.ErrorType.DeckNotEnough, Project.App.Shop.ShopErrorChecker.CheckDeleteError(60));
        }

        [Fact]
        public void BattleDeckOpensOverTheShopAndGivesItsInputBackOnCancel()
        {
            WriteTable("db_mst_shop_table", Ints(1, 1, 50, 10, 30, 5, 40, 20, 1, 1, 1, 1, 1));
            WriteTable("db_mst_shop_rarity_lot_table", Ints(1, 1, 0, 0, 0));
            WriteTable("db_mst_shop_unit_table", Ints(1, 1));
            Boot();
            StartRun(60, 1, 2);
            TutorialManager.I.Finish(TutorialManager.TutorialType.Shop);
            var shop = Enter<ShopScene>(Framework.BaseScene.SceneID.Shop);
            shop.Input.ChangeState(Project.App.Shop.ShopInputController.State.MenuSelect);
            FrameLoop.Exceptions.Clear();

            // The deck key on the shop menu opens the deck screen; the shop's input is off meanwhile.
            Input.PressOnFrame(KeyCode.X, Time.frameCount + 1);
            var deck = Framework.SceneManager.I.Get<BattleDeckScene>();
            var deckInput = (Project.App.BattleDeck.BattleDeckInputController)Field(deck, "input");
            Assert.True(FrameLoop.RunUntil(() => deckInput.InputState == Project.App.BattleDeck.BattleDeckInputController.State.Deck, 120), string.Join("\n", FrameLoop.Exceptions));
            Assert.Equal(Project.App.Shop.ShopInputController.State.None, shop.Input.InputState);

            // Cancel closes it and hands the shop back the state it had.
            Input.PressOnFrame(KeyCode.Backspace, Time.frameCount + 1);
            Assert.True(FrameLoop.RunUntil(() => shop.Input.InputState == Project.App.Shop.ShopInputController.State.MenuSelect, 120), string.Join("\n", FrameLoop.Exceptions));
            Assert.False(deckInput.gameObject.activeSelf);
        }

        [Fact]
        public void CampSearchDrawsEachDeckUnitOnceOverTheOpponentsBackground()
        {
            // Camp 1 (search reward table 1); search backgrounds: 700 for the opponent (character 2), 800 for character 1.
            WriteTable("db_mst_camp_table", Ints(1, 1));
            WriteTable("db_mst_camp_search_resource", Ints(1, 2, 700), Ints(2, 1, 800));
            Boot();
            StartRun(0, 1, 2);
            TutorialManager.I.Finish(TutorialManager.TutorialType.Camp);
            var scene = Enter<CampScene>(Framework.BaseScene.SceneID.Camp);

            Assert.Equal(700, (int)Field(scene, "searchBgRid"));
            var units = (List<Project.App.Battle.BattleUnitData>)Field(scene, "searchUnitDataList");
            Assert.Equal(new[] { 1, 2 }, units.Select(u => u.ID).OrderBy(x => x));
        }

        [Fact]
        public void RewardListSkipsAHeldLevelUpUsesPreDrawnCardsAndPaysMoneyOnSelection()
        {
            // Reward 5: money 300 (card 1), level-up flag 1 (card 2), two unit cards (card 3, lot table 1).
            WriteTable("db_mst_reward_table", Ints(5, 1, 300, 0), Ints(5, 2, 0, 0), Ints(5, 3, 0, 1));
            WriteTable("db_mst_reward_card", new object[] { 1, "", 1, 0, 0, 101 }, new object[] { 2, "", 2, 1, 0, 101 }, new object[] { 3, "", 3, 0, 2, 101 });
            Boot();
            StartRun(100, 1);
            var cache = DataManager.I.Cache;
            cache.System.GetCharacterStatusCacheData(1).AddLevelUpFlag(1);
            cache.Local.AddRewardID(5);
            cache.Local.SetRewardUnitIDList(new List<int> { 2, 1 });
            var scene = Enter<RewardScene>(Framework.BaseScene.SceneID.Reward);

            // The held level-up adds no entry and takes no ID; the card reward takes the pre-drawn units in order.
            var rewards = (List<Project.Data.RewardData>)Field(scene, "rewardDataList");
            Assert.Equal(new[] { 1, 2 }, rewards.Select(r => r.ID));
            Assert.Equal(new[] { 2, 1 }, rewards[1].UnitList);
            Assert.Empty(cache.Local.RewardIDList);

            // Choosing the money reward pays it at once; its count-up event follows.
            var select = (Action<int>)Field(Field(scene, "input"), "onSelectedReward");
            select(1);
            Assert.Equal(400, cache.Game.Money);
        }
    }
}
