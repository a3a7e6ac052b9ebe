using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Project.Common;
using Project.Data;
using Project.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Shop, camp, reward and battle deck, each through the game's own scene classes over the shipped tables.</summary>
    public class ShopCampRewardTests : StandInFixture
    {
        public ShopCampRewardTests()
        {
            this.UseOwnResources();
        }

        /// <summary>Chapter 1 of character 1 (against character 2): shop 1, camp 1.</summary>
        private static void StartRun(int money, params int[] units)
        {
            var game = DataManager.I.Cache.Game;
            game.SetCharacterID(1);
            game.SetChapter(1);
            game.AddMoney(money);
            foreach (var id in units) game.AddUnit(id, 1);
        }

        /// <summary>What a dialog's OK runs: the Dialog scene's manager is scene content (see README), so the test runs it.</summary>
        private static void Confirm(object scene, string method, params object[] args)
        {
            scene.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(scene, args);
        }

        [Fact]
        public void ShopBuysUpgradesAndDeletesForMoneyRaisingTheNextPricesAndRefusesABuyMoneyCannotPay()
        {
            Boot();
            StartRun(0, 1, 2, 3);
            TutorialManager.I.Finish(TutorialManager.TutorialType.Shop);
            var scene = Enter<ShopScene>(Framework.BaseScene.SceneID.Shop);
            var game = DataManager.I.Cache.Game;

            // Shop 1 stocks five of units 1 to 11 (its legend lot draws nothing) at their unit prices, the first stock one at half price.
            Assert.Equal(5, scene.ProductList.Count);
            Assert.All(scene.ProductList, p => Assert.InRange(p.UnitData.ID, 1, 11));
            var sale = scene.ProductList.Single(p => p.IsSale);
            Assert.Equal(DataManager.I.MasterUnit.Get(sale.UnitData.ID).Price / 2, sale.Price);

            // The shop page holds five card slots; the shop's own apply follows the Config scene's, where the transition stops.
            var shopView = Field(scene, "shopView");
            Serialize(shopView, "shopCardList", Enumerable.Range(0, 5).Select(_ => UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ShopCard"), ((Component)shopView).transform).GetComponent<Project.UI.ShopCard>()).ToList());
            scene.OnApply();
            var card = ((Project.UI.ShopView)shopView).SelectProduct;

            // With no money a buy is refused before any dialog: nothing is paid, added or sold out.
            var buy = (Action<ShopProductData>)Field(scene.Input, "onBuyCard");
            buy(card);
            Assert.Equal((0, 3, false), (game.Money, game.BattleDeck.UnitList.Count, card.IsSoldOut));

            // With 800 the selected card is bought: paid, added to the deck, sold out.
            game.AddMoney(800);
            Confirm(scene, "BuyCard", card, null);
            var money = 800 - card.Price;
            Assert.Equal((money, 4, true), (game.Money, game.BattleDeck.UnitList.Count, card.IsSoldOut));
            Assert.Equal(card.UnitData.ID, game.BattleDeck.UnitList[3].ID);

            // An upgrade costs 100 and raises the unit a level; the next costs 150. A delete likewise: 100, then 150.
            var unit = game.BattleDeck.UnitList[0];
            Confirm(scene, "UpgradeUnit", unit);
            Assert.Equal((money - 100, 2, 150), (game.Money, unit.Level, scene.UpgradePrice));
            Confirm(scene, "DeleteUnit", unit, null);
            Assert.Equal((money - 200, 3, 150), (game.Money, game.BattleDeck.UnitList.Count, scene.DeletePrice));
            Assert.DoesNotContain(unit, game.BattleDeck.UnitList);
        }

        [Fact]
        public void BattleDeckOpensOverTheShopAndGivesItsInputBackOnCancel()
        {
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
        public void CampSearchShowsTheDeckOverTheOpponentsBackgroundAndQueuesItsRewardForTheRewardScene()
        {
            Boot();
            StartRun(0, 1, 2);
            TutorialManager.I.Finish(TutorialManager.TutorialType.Camp);
            var scene = Enter<CampScene>(Framework.BaseScene.SceneID.Camp);

            // Camp 1's search: character 2's background, each deck unit once.
            Assert.Equal(30101, (int)Field(scene, "searchBgRid"));
            var units = (List<Project.App.Battle.BattleUnitData>)Field(scene, "searchUnitDataList");
            Assert.Equal(new[] { 1, 2 }, units.Select(u => u.ID).OrderBy(x => x));

            // The search card plays the search; its end (an Animator state tagged Finish, which the stand-in has not) is
            // reached here; then search reward table 1 draws reward 1 and the flow goes on to the reward scene.
            var use = (Action<Project.UI.CampMainView.CardType>)Field(Field(scene, "input"), "onUseCard");
            use(Project.UI.CampMainView.CardType.Searching);
            var search = (MonoBehaviour)Field(scene, "searchingEvent");
            Assert.True(search.gameObject.activeSelf);
            search.StopAllCoroutines();
            search.GetType().GetProperty("IsPlaying").SetValue(search, false);
            FrameLoop.RunUntil(null, 2);
            Assert.Equal(new[] { 1 }, DataManager.I.Cache.Local.RewardIDList);
        }

        [Fact]
        public void BossRewardSkipsAHeldLevelUpDrawsThreeUnlockedUnitsAndPaysMoneyAndLevelsUpOnSelection()
        {
            // The reward list is laid out (the level-up event starts at the selected row) once the scene opens.
            Boot(true);
            StartRun(100, 1);
            var cache = DataManager.I.Cache;
            var status = cache.System.GetCharacterStatusCacheData(1);
            status.AddLevelUpFlag(1);
            cache.Local.AddRewardID(3);
            cache.Local.AddRewardID(5);
            var scene = Enter<RewardScene>(Framework.BaseScene.SceneID.Reward);

            // Reward 3: money 300, three unit cards from lot 3 (units 7 to 12), the level-up of flag 1, which is held, so it adds no entry.
            // Reward 5 (chapter 1's elite): money 200, three unit cards from lot 2, the level-up of flag 2.
            var rewards = (List<RewardData>)Field(scene, "rewardDataList");
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, rewards.Select(r => r.ID));
            Assert.Equal(3, rewards[1].UnitList.Distinct().Count(id => id >= 7 && id <= 12));
            Assert.Equal((Project.Data.MasterRewardCard.EffectType.CharacterLevelUp, 2), (rewards[4].EffectType, rewards[4].Val));
            Assert.Empty(cache.Local.RewardIDList);

            // Choosing the money reward pays it at once, and the level-up raises the level at once; their events follow.
            var select = (Action<int>)Field(Field(scene, "input"), "onSelectedReward");
            select(1);
            Assert.Equal(400, cache.Game.Money);
            Assert.Equal(2, status.Level);
            select(5);
            Assert.Equal(3, status.Level);
        }
    }
}
