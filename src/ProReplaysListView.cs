/*
 * Replay list for one user, built on ProListViewComponent. Each request asks for the current page
 * and search text, and only chess.list.response messages tagged IRReplaysPast are populated.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class ProReplaysListView : ProListViewComponent
{
    protected int userId;

    /// <summary>
    /// Must be called before the first request; otherwise the request carries user id 0.
    /// </summary>
    public void SetParams(int userId)
    {
        this.userId = userId;
    }

    protected override void RequestExecution()
    {
        Hlp.Request.DoGetReplayList(this, userId, page, search, SeldaLor.Constants.IRReplaysPast);
    }

    protected override void ResponseProccessing(string action, JObject args)
    {
        // Handles only responses with the request id used in the request.
        if (action == "chess.list.response" && (int)args["request_id"] == SeldaLor.Constants.IRReplaysPast)
        {
            Hlp.Callback.Run(() => { Populate(args); });
        }
    }
}
