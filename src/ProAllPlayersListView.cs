using Newtonsoft.Json.Linq;
using SeldaLor;

/// <summary>
/// All players: the rating request for every status, country and online state, under its own
/// request id (Constants.IRRatingAll), with ProUserItemModel rows.
/// </summary>
public class ProAllPlayersListView : ProListViewComponent
{
    protected override void RequestExecution()
    {
        Hlp.Request.DoGetRating(this, page, search, 0, 0, Constants.RSAll, Constants.IRRatingAll);
    }

    protected override void ResponseProccessing(string action, JObject args)
    {
        if (action == "chess.rating.response" && (int?)args["request_id"] == Constants.IRRatingAll)
        {
            Hlp.Callback.Run(() => { Populate(args); });
        }
    }
}
