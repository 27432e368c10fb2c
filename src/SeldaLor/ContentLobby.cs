using System.Collections.Generic;
using Fenrelio.Event;
using Newtonsoft.Json.Linq;

namespace SeldaLor
{
    /// <summary>
    /// The lobby (id.content.game): other players' open orders, subscribed while the panel is
    /// shown. chess.orders.response is the full list, chess.listen.response the changes.
    /// </summary>
    public class ContentLobby : WindowContent, IEventListener
    {
        public ProOrderListView orderList;

        // Order ids passed to the list and not deleted, to drop the ones gone while hidden.
        protected HashSet<int> known = new HashSet<int>();

        public override void OnShow()
        {
            base.OnShow();
            if (!orderList.IsInitialized())
            {
                // Clear moves the fresh pool rows off screen and marks them free.
                orderList.Init();
                orderList.Clear();
            }
            Hlp.Request.DoSubcribe(this, Constants.ACListenOn);
            Hlp.Request.DoGetOrders(this);
        }

        public override void OnHide()
        {
            base.OnHide();
            Hlp.Request.DoSubcribe(this, Constants.ACListenOff);
        }

        /// <summary>
        /// The search bar's cancel: the general window hides the bar on chess.cancel.response.
        /// </summary>
        public void OnClickCancelOrder()
        {
            Hlp.Request.DoCancelOrder((GeneralWindowController)Hlp.GetController(Constants.IWGeneral));
        }

        public void Receive(string action, JObject args)
        {
            JArray data = args[Constants.RKData] as JArray;
            if (data != null)
                Hlp.Callback.Run(() => UpdateOrders(action == "chess.orders.response", data));
        }

        protected void UpdateOrders(bool fullList, JArray data)
        {
            if (fullList)
            {
                HashSet<int> fresh = new HashSet<int>();
                foreach (JToken row in data)
                    fresh.Add((int)row[Constants.RKId]);
                foreach (int id in known)
                {
                    if (!fresh.Contains(id))
                        data.Add(new JObject { { Constants.RKId, id }, { Constants.RKStatus, Constants.OSDeleted } });
                }
            }
            foreach (JToken row in data)
            {
                if ((int)row[Constants.RKStatus] == Constants.OSDeleted)
                    known.Remove((int)row[Constants.RKId]);
                else
                    known.Add((int)row[Constants.RKId]);
            }
            orderList.UpdateData(data);
        }
    }
}
