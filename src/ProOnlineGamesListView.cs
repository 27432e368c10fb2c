using Newtonsoft.Json.Linq;
using SeldaLor;

/// <summary>
/// Games being played now (ProOnlineGameModel rows); a row opens the game to watch.
/// </summary>
public class ProOnlineGamesListView : ProListViewComponent
{
    protected override void RequestExecution()
    {
        Hlp.Request.DoGetOnlineGamesList(this, page, search, Constants.IRReplaysOnline);
    }

    protected override void ResponseProccessing(string action, JObject args)
    {
        if (action == "chess.list.response" && (int?)args["request_id"] == Constants.IRReplaysOnline)
        {
            Hlp.Callback.Run(() => { Populate(args); });
        }
    }
}
