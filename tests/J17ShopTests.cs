/*
 * Checks the shop, the subscription table and the emerald payout. ShopSteps holds the shared
 * steps: opening the shop, reading a product tile, buying one through the confirm window, reading
 * the balance and reading a table row. The test buys gold with emeralds and sees a store purchase
 * declined. It then reads the subscription window, submits one payout that succeeds and one that
 * is too large, and checks the payout history.
 */
using System.Linq;
using Host;
using SeldaLor;
using UnityEngine.UI;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J17: the shop (buy with emeralds, a store purchase answered unpaid), the subscription table, a payout and its history.</summary>
    public class J17ShopTests
    {
        [Fact]
        public void BuyStoreUnpaidSubscriptionAndPayout()
        {
            Start();
            GeneralWindowController general = Player("sam");
            ShopWindowController shop = ShopSteps.OpenShop(general);
            // The restore-purchases button is hidden here.
            Assert.False(shop.btnRestore.gameObject.activeSelf);
            ProProductView gold = ShopSteps.Tile(shop.chamberOfGolds, 0), emeralds = ShopSteps.Tile(shop.chamberOfDiamonds, 1);
            // The gold tile gives 500 gold for 50 emeralds; the emerald tile gives 500 emeralds
            // for $4.99 through the store.
            Assert.Equal("500 50", gold.textProductCount.text + " " + gold.textPriceValue.text);
            Assert.Equal("500 $4.99", emeralds.textProductCount.text + " " + emeralds.textPriceValue.text);

            Assert.Equal(Tr(R_GOLD) + ": 500", ShopSteps.Confirm(gold));
            CloseTop();
            emeralds.OnClickButton();
            // The server answers the store purchase as unpaid, so the decline popup shows.
            Assert.Equal(Tr(EDPurchasePaymentDeclined), Popup());
            CloseTop();
            CloseTop();
            // The balance must reach 1600 gold and 250 emeralds after the 50-emerald purchase and
            // the declined one.
            Until(() => ShopSteps.Balance(general) == "1600 250");

            general.OpenWindow(IWSubscription);
            Until(() => Open(IWSubscription));
            SubscriptionWindowController subscription = Window<SubscriptionWindowController>(IWSubscription);
            // Row 3 of the simple bets table must read "100 190 195".
            Assert.Equal("100 190 195", ShopSteps.Row(subscription.tableBetsSimple, 3));
            Assert.Equal(2, subscription.chamberOfSubscriptions.list.transform.childCount);
            CloseTop();

            general.OpenWindow(IWSelling);
            Until(() => Open(IWSelling));
            SellingWindowController selling = Window<SellingWindowController>(IWSelling);
            // The payout form starts with the whole emerald balance, 250.
            Assert.Equal("250", selling.inputCount.text);
            selling.inputContactName.text = "Sam";
            selling.inputAccountData.text = "4111";
            selling.OnClickSubmit();
            // A payout of all 250 emeralds is accepted and leaves 0.
            Until(() => Flashed(Tr("id.str.accepted")) && Hlp.Session.GetDiamondCount() == 0);
            selling.inputContactName.text = "Sam";
            selling.inputCount.text = "300";
            selling.OnClickSubmit();
            // 300 is more than the balance now held, so the payout is refused with a bad-balance
            // popup. The form keeps what was typed.
            Assert.Equal(Tr(EDBadBalance), Popup());
            Assert.Equal("Sam 300", selling.inputContactName.text + " " + selling.inputCount.text);
            CloseTop();
            CloseTop();
            general.OpenWindow(IWSelling);
            Until(() => Open(IWSelling));
            ProCashListView history = Inspector.Find<ProCashListView>();
            Until(() => history.GetComponentsInChildren<ProSellItemModel>().Length == 1);
            ProSellItemModel row = history.GetComponentsInChildren<ProSellItemModel>()[0];
            // The history row shows the 250 paid out, a profit of 2.50, and status 0.
            Assert.Equal("250 2.50 " + Tr("id.str_5.status.0"), row.textCount.text + " " + row.textProfit.text + " " + row.textStatus.text);
        }
    }

    /// <summary>Steps of the shop tests.</summary>
    static class ShopSteps
    {
        /// <summary>
        /// Returns the shop window once it is open and its emerald chamber holds both tiles, so
        /// tiles can be read at once.
        /// </summary>
        public static ShopWindowController OpenShop(GeneralWindowController general)
        {
            general.OpenWindow(IWShop);
            ShopWindowController shop = Window<ShopWindowController>(IWShop);
            Until(() => Open(IWShop) && shop.chamberOfDiamonds.list.transform.childCount == 2);
            return shop;
        }

        /// <summary>
        /// Tiles are the chamber list's children in shown order, i counting from 0.
        /// </summary>
        public static ProProductView Tile(ProChamberView chamber, int i)
        {
            return chamber.list.transform.GetChild(i).GetComponent<ProProductView>();
        }

        /// <summary>Buys a tile through its confirm window; the success window's text.</summary>
        public static string Confirm(ProProductView tile)
        {
            tile.OnClickButton();
            Until(() => Open(IWConfirmAction));
            Window<ConfirmWindowController>(IWConfirmAction).OnClickAgree();
            Until(() => Open(IWShopSuccess));
            return Window<PopupWindowController>(IWShopSuccess).uiMessage.text;
        }

        /// <summary>Gold and emeralds as the general window shows them.</summary>
        public static string Balance(GeneralWindowController general)
        {
            return general.digitAnimGolds.GetComponent<Text>().text + " " + general.digitAnimDiamonds.GetComponent<Text>().text;
        }

        public static string Row(ProTableView table, int i)
        {
            // Joins the column texts of row i of the table with spaces.
            return string.Join(" ", table.transform.GetChild(i).GetComponent<ProRowView>().columns.Select(c => c.text));
        }
    }
}
