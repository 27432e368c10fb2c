using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

/// <summary>
/// Replay list for one user. SetParams must be called before the first request, otherwise the
/// request uses user id 0.
/// </summary>
public class ProReplaysListView : ProListViewComponent
{
    protected int userId;

    public void SetParams(int userId)
    {
        this.userId = userId;
    }

    protected override void RequestExecution()
    {
        Hlp.Request.DoGetReplayList(this, userId, page, search, 1);
    }

    protected override void ResponseProccessing(string action, JObject args)
    {
        // Handles only responses with request id 1, which matches the id used in the request.
        if (action == "chess.list.response" && (int)args["request_id"] == 1)
        {
            Hlp.Callback.Run(() => { Populate(args); });
        }
    }
}
