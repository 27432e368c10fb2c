using Newtonsoft.Json.Linq;

/// <summary>
/// Friends list. The request id tells its three places apart (Constants.IRFriends*: 1 friends
/// window, 2 friends content, 3 private messages tab); each handles only its own replies.
/// </summary>
public class ProFriendsListView : ProListViewComponent
{
    protected int requestId;

    public void SetParams(int requestId)
    {
        this.requestId = requestId;
    }

    protected override void RequestExecution()
    {
        Hlp.Request.DoFriendList(this, page, search, requestId);
    }

    protected override void ResponseProccessing(string action, JObject args)
    {
        if (action == "friends.list.response" && (int?)args["request_id"] == requestId)
        {
            Hlp.Callback.Run(() => { Populate(args); });
        }
    }
}
