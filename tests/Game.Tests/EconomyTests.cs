/*
 * End-to-end tests of the inventory, workshop and shop, each starting from a new character on the
 * map. A test opens a window with Open, taps through it, and checks both the request the server
 * receives and the text the screen shows. Give, Me and Gold change or read the server's state
 * under its lock. Give then pushes event.inventory_update so the client's inventory follows. See
 * and Sent wait rather than read once, since replies and redraws arrive over later frames; Sent
 * also requires that the command arrived exactly once.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Ads;
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.SavePrefs;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Inventory, workshop, shop, in-app purchase and rewarded ads, each opened from the map's buttons.</summary>
    public class EconomyTests : GameHarness
    {
        Character Me()
        {
            // The token's account must hold exactly one character; Single throws otherwise.
            lock (Server.State) return Server.State.FindByToken(GlobalApiValues.token).Characters.Single();
        }

        /// <summary>The server puts things into the character's bag (as a loot would) and tells the client.</summary>
        void Give(string itemId, int count)
        {
            var me = Me();
            lock (Server.State)
            {
                // The change InventoryCommands.Give returns goes unaltered into the event's
                // changes array, so client and server see the same change.
                var change = InventoryCommands.Give(Server.State, me, itemId, count);
                Server.SendEvent("event.inventory_update", new JsonObject { ["objectId"] = me.ObjectId, ["changes"] = new JsonArray { change } });
            }
            // Waits until the client's own inventory holds the item, so the caller can open the
            // inventory right after.
            Assert.True(RunUntil(() => GlobalGameInfo.currentPlayerCharacterInfo.inventory.items.Any(i => i.itemId == itemId)));
        }

        /// <summary>Taps the map's button of the scene and waits for it.</summary>
        void Open(string button, string scene)
        {
            Assert.True(Click(button));
            // A window counts as open once an active root object named after its scene exists; 20
            // seconds allow for loading.
            Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.parent == null && t.name == scene && t.gameObject.activeInHierarchy), 20f));
        }

        /// <summary>Waits until the screen shows text; else fails with what it shows.</summary>
        void See(string text, float seconds = 5f) { Assert.True(RunUntil(() => Screen.Contains(text), seconds), "Not on screen: " + text + "\n" + Screen); }

        /// <summary>Waits for the server to receive the command; its data.</summary>
        JsonObject Sent(string command)
        {
            Assert.True(RunUntil(() => Server.ReceivedNamed(command).Length > 0), "The server received no " + command);
            // Single: a command received twice fails here.
            return Server.ReceivedNamed(command).Single().Data;
        }

        /// <summary>Lets a window finish opening (its parts start on the next frames), as a finger would.</summary>
        static void Settle() { PlayerLoop.RunFor(0.3f); }

        /// <summary>
        /// Gold as the server holds it, not as the screen shows it.
        /// </summary>
        int Gold() { lock (Server.State) return InventoryCommands.Gold(Me()); }

        /// <summary>A new player on the map, with the shop's amulet offer open.</summary>
        void OpenTheAmuletOffer()
        {
            NewPlayerOnTheMap();
            Open("Shop", "Shop");
            Assert.True(Click("Artifacts"));
            Assert.True(Click("Amulet"));
            // Settle lets the offer's buttons answer the taps that follow.
            Settle();
        }

        [Fact]
        public void EquipSendsTheThingAndSlotAndTheDollShowsItAfterTheInventoryUpdate()
        {
            if (Isolated.Run(this)) return;
            NewPlayerOnTheMap();
            Give("amulet", 1);
            Open("Inventory", "Inventory");
            Assert.True(Click("Artifacts"));
            Assert.True(Click("Amulet"));
            See("<ItemAction: Put on>");

            Assert.True(Click("ItemAction"));
            // ToArtifact1, then PutOnHere, picks the first artifact slot, sent as slot 2 together
            // with the object id the server gave the amulet.
            Assert.True(Click("ToArtifact1"));
            Assert.True(Click("PutOnHere"));

            var equip = Sent("game.equip");
            Assert.Equal(Me().Inventory.Single().ObjectId, (long)equip["objectId"]);
            Assert.Equal(2, (int)equip["slot"]);
            // The amulet's dodge of 5% appears once the update arrives. The amulet then sits on
            // DollArtifact1 and leaves the list.
            See("Dodge: 5%");
            Assert.Equal("amulet", UnityEngine.Object.FindObjectsOfType<InventorySlotOnDoll>().Single(s => s.name == "DollArtifact1").itemInventory.itemId);
            Assert.DoesNotContain("<Amulet", Screen);

            // Tapping the doll slot offers Take off. It sends game.un_equip for the same object,
            // returns the amulet to the list and shows dodge at 0%.
            Assert.True(Click("DollArtifact1"));
            See("<ItemAction: Take off>");
            Assert.True(Click("ItemAction"));
            See("<Amulet");
            Assert.Equal((long)equip["objectId"], (long)Sent("game.un_equip")["objectId"]);
            See("Dodge: 0%");
        }

        [Fact]
        public void AThingWithALifetimeShowsTheTimeItHasLeft()
        {
            if (Isolated.Run(this)) return;
            NewPlayerOnTheMap();
            Give("talisman", 1);
            Open("Inventory", "Inventory");
            Assert.True(Click("Artifacts"));
            Assert.True(Click("Talisman"));

            // Given moments before, so the remaining time reads 59 minutes.
            See("Lifetime: 0 d 0 h 59 min");
        }

        [Fact]
        public void CraftingWithAllPartsSendsCreateItemAndShowsTheNewThing()
        {
            if (Isolated.Run(this)) return;
            NewPlayerOnTheMap();
            Give("iron", 2);
            Give("wood", 1);
            Open("Workshop", "Workshop");
            Assert.True(Click("Sword"));
            // Shown as held/needed: 2 iron held of 2 needed.
            See("<Iron: Iron 2/2>");

            Assert.True(Click("Create"));

            See("CraftedTitle: You got");
            Assert.Equal("sword", (string)Sent("game.create_item")["itemId"]);
            See("Name: Sword");
            // The parts are used up, and the inventory ends with the sword alone.
            Assert.Equal(new[] { "sword" }, Me().Inventory.Select(i => i.ItemId));
        }

        [Fact]
        public void CraftingWithAPartMissingSendsNothingAndItsQuestionLeadsToTheShop()
        {
            if (Isolated.Run(this)) return;
            NewPlayerOnTheMap();
            Give("iron", 1);
            Open("Workshop", "Workshop");
            Assert.True(Click("Sword"));
            // Shown as held/needed, one iron short. Create then only asks a question and never
            // sends game.create_item.
            See("<Iron: Iron 1/2>");

            Assert.True(Click("Create"));

            See("Some parts are missing. You can buy them in the shop.");
            Assert.True(Click("ToTheShop"));
            // The Shop is open and the Workshop gone: the question replaced one window with the
            // other.
            Assert.True(RunUntil(() => GameObject.Find("Shop") != null && GameObject.Find("Workshop") == null, 20f));
            Assert.Empty(Server.ReceivedNamed("game.create_item"));
        }

        [Fact]
        public void BuyingTwoOfAThingSendsCountTwoAndTheGotThingsWindowListsThem()
        {
            if (Isolated.Run(this)) return;
            OpenTheAmuletOffer();
            // One tap on More sets the count to 2 at a price of 100, 50 each. A new character
            // holds 100 gold, so the purchase leaves 0.
            Assert.True(Click("More"));
            See("GoldPriceValue: 100");

            Assert.True(Click("Buy"));

            See("GotThingsTitle: You got");
            var buy = Sent("game.shop_buy_item");
            Assert.Equal("amulet", (string)buy["itemId"]);
            Assert.Equal(2, (int)buy["count"]);
            See("Name: Amulet");
            See("Count: 2");
            See("GoldAmount: 0");
        }

        [Fact]
        public void BuyingASetSendsItsIdAndTheGotThingsWindowListsItsThings()
        {
            if (Isolated.Run(this)) return;
            NewPlayerOnTheMap();
            // Gold is held as a string in the character's stats; 200 lets the set be bought.
            lock (Server.State) Me().Stats["gold"] = "200";
            Open("Shop", "Shop");
            Assert.True(Click("Other"));
            Assert.True(Click("Starter set"));
            Settle();

            Assert.True(Click("Buy"));

            Assert.Equal("starter_set", (string)Sent("game.shop_buy_set")["setId"]);
            See("GotThingsTitle: You got");
            See("Name: Sword");
            See("Name: Amulet");
        }

        [Fact]
        public void AGoldPackPurchaseIsRefusedByTheBillingAndNoGoldIsAdded()
        {
            if (Isolated.Run(this)) return;
            NewPlayerOnTheMap();
            Open("Shop", "Shop");
            Assert.True(Click("Other"));
            See("<100 gold: 100 gold $0.99>");
            Assert.True(Click("100 gold"));

            // The billing refuses, so no game.shop_buy_product reaches the server, and gold stays
            // at the starting 100 on the server and on screen.
            Assert.True(Click("Buy"));

            See("The purchase did not go through.");
            Assert.Empty(Server.ReceivedNamed("game.shop_buy_product"));
            Assert.Equal(100, Gold());
            See("GoldAmount: 100");
        }

        [Fact]
        public void AnAdWatchedForGoldSendsViewedAdsAndThePlacementThenShowsItsTimer()
        {
            if (Isolated.Run(this)) return;
            NewPlayerOnTheMap();
            Open("Shop", "Shop");
            Assert.True(Click("Other"));

            // The ad pays 10, taking gold from 100 to 110, and reports placement shop_gold. The
            // button then shows a countdown beginning 04:5, and a tap during it sends no second
            // game.viewed_ads.
            Assert.True(Click("Watch an ad: +10 gold"));

            See("RewardGoldAmount: 10");
            Assert.Equal("shop_gold", (string)Sent("game.viewed_ads")["placementId"]);
            See("GoldAmount: 110");
            See("<Watch an ad: +10 gold: Watch an ad: +10 gold 04:5");
            Assert.True(Click("Watch an ad: +10 gold"));
            PlayerLoop.RunFor(1f);
            Assert.Single(Server.ReceivedNamed("game.viewed_ads"));
        }

        [Fact]
        public void PastTheDailyLimitTheAdPlacementShowsTheLimitAndATapSendsNothing()
        {
            if (Isolated.Run(this)) return;
            NewPlayerOnTheMap();
            // Dates the shared ad record to now and sets its count to the daily maximum, so the
            // placement opens already at its limit.
            AdsTimeSaveValue.shareAdTime.oldDataTimeAds = DateTime.Now;
            AdsTimeSaveValue.shareAdTime.countAdsPlayed = GlobalValues.maxCountCommonAdsInDay;
            Open("Shop", "Shop");
            Assert.True(Click("Other"));

            See("<Offer: The daily limit is reached>");
            Assert.True(Click("Offer"));
            PlayerLoop.RunFor(1f);
            Assert.Empty(Server.ReceivedNamed("game.viewed_ads"));
        }

        [Fact]
        public void TheBuyGoldWindowOnTheMapOffersOnlyGoldPacksAndAdsAndItsAdPaysThroughUnityAds()
        {
            if (Isolated.Run(this)) return;
            NewPlayerOnTheMap();

            // The map's BuyGold window lists gold packs and the ad, but no sets or materials. Its
            // ad reports the same shop_gold placement.
            Assert.True(Click("BuyGold"));

            See("<100 gold: 100 gold $0.99>");
            See("<Watch an ad: +10 gold");
            Assert.DoesNotContain("Starter set", Screen);
            Assert.DoesNotContain("<Iron", Screen);
            Assert.True(Click("Watch an ad: +10 gold"));
            Assert.Equal("shop_gold", (string)Sent("game.viewed_ads")["placementId"]);
            See("RewardGoldAmount: 10");
        }

        [Fact]
        public void ARefusedBuyShowsNoLaterThingsAsBought()
        {
            if (Isolated.Run(this)) return;
            OpenTheAmuletOffer();
            // Two taps on More give 3 amulets for 150 against 100 gold, so the buy is refused with
            // Not enough gold.
            Assert.True(Click("More"));
            Assert.True(Click("More"));
            See("GoldPriceValue: 150");
            Assert.True(Click("Buy"));
            Sent("game.shop_buy_item");
            See("Message: Not enough gold");
            // A later inventory update must not bring up a got-things window for the refused buy.
            Give("sword", 1);
            PlayerLoop.RunFor(1f);
            Assert.DoesNotContain("GotThingsTitle: You got", Screen);
        }
    }
}
