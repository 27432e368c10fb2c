/*
 * Community window content: when shown it requests community data, and when the response event
 * arrives it fills the best-player card and the server statistics. The handler is passed through
 * Hlp.Callback.Run, so the UI update happens in that runner rather than directly inside Receive.
 */
using Newtonsoft.Json.Linq;
using Fenrelio;

namespace SeldaLor
{
    public class ContentCommunity : WindowContent, Fenrelio.Event.IEventListener
    {
        public ProPlayerCardView bestPlayerView;
        public GamesStatisticView serverStatsView;

        public override void OnShow()
        {
            Debuger.Log("Show content: " + title + " (" + id + ")");
            Hlp.Request.DoGetCommunity(this);
        }

        public override void OnHide()
        {
            Debuger.Log("Hide content: " + title + " (" + id + ")");
        }

        public void Receive(string action, JObject args)
        {
            if (action.Equals("chess.community.response"))
            {
                Hlp.Callback.Run(delegate ()
                {
                    EventCommunity(args);
                });
            }
        }

        public void EventCommunity(JObject args)
        {
            bestPlayerView.Init(args);
            bestPlayerView.InitGameStatistic(args);
            // The response must hold integer online_cnt, games_cnt and country_cnt fields.
            serverStatsView.Init((int)args["online_cnt"], (int)args["games_cnt"], (int)args["country_cnt"]);
        }
    }
}
