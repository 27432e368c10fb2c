/*
 * Subscription window. The first open fills the two bet tables, the subscription products and the
 * avatar; later opens only fire the analytics event, leaving the earlier content in place.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Newtonsoft.Json.Linq;

namespace SeldaLor
{
    // Платная подписка

    public class SubscriptionWindowController : WindowController
    {
        protected bool initialized = false;

        public ProChamberView chamberOfSubscriptions;
        public ProTableView tableBetsSimple;
        public ProTableView tableBetsSubscriber;
        public WebImage avatar;

        // Инициализация
        public void Init()
        {
            if(this.initialized == false)
            {
                this.FillBetsTable();
                JArray products = Hlp.IAP.GetFetchedProducts();
                this.chamberOfSubscriptions.Init(products);
                this.avatar.SetImage(Hlp.Session.GetAvatar());
                this.initialized = true;
            }

            Hlp.Analytic.TriggerEventSubscriptionOpen();
        }

        // Список ставок и вознаграждений
        protected void FillBetsTable()
        {
            JArray bets = Hlp.Session.GetBets();
            this.tableBetsSimple.Clear();
            this.tableBetsSimple.AddRow(new string[] { Hlp.i18n("id.str.bet"), Hlp.i18n("id.str.bet.win"), Hlp.i18n("id.str.bet.win.vip") });

            for(int i = 0; i < bets.Count; i++)
            {
                JObject row = (JObject)bets[i];
                int bet = (int)row["bet"];
                // Payout is double the bet minus the fee. For bet 100 and fee 10 the row shows
                // 190; with fee_vip 5 the last column shows 195.
                int win = (bet * 2) - (int)row["fee"];
                int winVip = (bet * 2) - (int)row["fee_vip"];
                this.tableBetsSimple.AddRow(new string[] { bet.ToString(), win.ToString(), winVip.ToString() });
            }

            this.tableBetsSubscriber.Clear();
            this.tableBetsSubscriber.AddRow(new string[] { Hlp.i18n("id.str.bet"), Hlp.i18n("id.str.bet.win"), Hlp.i18n("id.str.bet.win.vip") });
            // The subscriber table holds only its header and one fixed row of zeros.
            this.tableBetsSubscriber.AddRow(new string[] { "0", "0", "0" });
        }
    }
}
