/*
 * Drives purchases both through the server directly (Rival.Ask) and through the shop windows,
 * checking result codes and the two-number balance text. The first test shows that a receipt the
 * store never issued is refused with ECNoData, while an in-game product is paid from the balance.
 * A store product credits 500 emeralds only while the server allows store credit and
 * UnityPurchasing answers paid, and only once per receipt. The second test checks an unaffordable
 * tile, a subscription that makes the player VIP, and a payout under the minimum that leaves
 * balance and input untouched.
 */
using SeldaLor;
using UnityEngine.Purchasing;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>Rules under J17: a store product is refused whatever the receipt, unless the test's server lets the store's paid answer credit it once, an in-game one from the balance; not enough funds; VIP; the payout minimum.</summary>
    public class ShopRulesTests
    {
        [Fact]
        public void StoreProductOnlyWithPaidAnswerAndItsReceipt()
        {
            Start();
            GeneralWindowController general = Player("ida");
            using (Rival p = new Rival("jon"))
            {
                // A receipt no store issued is refused instead of credited.
                string madeUp = "{\"TransactionID\":\"t1\",\"ProductId\":\"chess.emerald.500\"}";
                Assert.Equal(ECNoData, (int)p.Ask("shop.purchase", new { id = 4, receipt = madeUp })["result"]);
                Assert.Equal(250, (int)p.Ask("shop.purchase", new { id = 1 })["diamond_count"]);

                ProProductView emeralds = ShopSteps.Tile(ShopSteps.OpenShop(general).chamberOfDiamonds, 1);
                // Both switches are needed for the store's answer to credit; AnswerPaid is reset
                // in finally so later clicks get no paid answer even if this one throws.
                Backend.LetStoreCredit(true);
                UnityPurchasing.AnswerPaid = true;
                try
                {
                    emeralds.OnClickButton();
                }
                finally
                {
                    UnityPurchasing.AnswerPaid = false;
                }
                Until(() => Open(IWShopSuccess));
                // A store product skips the confirm window and goes straight to the success popup.
                Assert.False(Open(IWConfirmAction));
                Assert.Equal(Tr(R_EMERALDS) + ": 500", Window<PopupWindowController>(IWShopSuccess).uiMessage.text);
                // Two closes dismiss the success popup and then the shop before the balance is
                // read.
                CloseTop();
                CloseTop();
                Until(() => ShopSteps.Balance(general) == "1100 800");
                string receipt = Hlp.IAP.GetProduct("chess.emerald.500").receipt;
                // Replaying the receipt the store just issued is refused too, so each receipt
                // credits only once.
                Assert.Equal(ECNoData, (int)p.Ask("shop.purchase", new { id = 4, receipt })["result"]);
                Backend.LetStoreCredit(false);
            }
        }

        [Fact]
        public void NotEnoughFundsVipAndPayoutMinimum()
        {
            Start();
            GeneralWindowController general = Player("kim");
            ShopWindowController shop = ShopSteps.OpenShop(general);
            Assert.Equal(Tr(R_EMERALDS) + ": 50", ShopSteps.Confirm(ShopSteps.Tile(shop.chamberOfDiamonds, 0)));
            CloseTop();
            ShopSteps.Tile(shop.chamberOfDiamonds, 0).OnClickButton();
            Window<ConfirmWindowController>(IWConfirmAction).OnClickAgree();
            // Agreeing on a tile the player can't afford gives the bad-balance popup, and the
            // later balance check shows nothing was taken.
            Assert.Equal(Tr(EDBadBalance), Popup());
            CloseTop();
            CloseTop();
            Until(() => ShopSteps.Balance(general) == "100 350");

            general.OpenWindow(IWSubscription);
            Until(() => Open(IWSubscription));
            Assert.Equal(Tr(R_SUBSCRIPTION) + ": 1", ShopSteps.Confirm(ShopSteps.Tile(Window<SubscriptionWindowController>(IWSubscription).chamberOfSubscriptions, 0)));
            CloseTop();
            CloseTop();
            // The first subscription takes 100 from the second amount (350 to 250) and sets the
            // session VIP.
            Until(() => ShopSteps.Balance(general) == "100 250" && Hlp.Session.IsVIP());

            general.OpenWindow(IWSelling);
            Until(() => Open(IWSelling));
            SellingWindowController selling = Window<SellingWindowController>(IWSelling);
            // 249 is refused as under the payout minimum: an invalid-amount popup, the balance
            // still 100 250 after ten frames, and the typed text kept.
            selling.inputCount.text = "249";
            selling.OnClickSubmit();
            Assert.StartsWith(Tr(EDInvalidAmount), Popup());
            CloseTop();
            Frames(10);
            Assert.Equal("100 250", ShopSteps.Balance(general));
            Assert.Equal("249", selling.inputCount.text);
        }
    }
}
