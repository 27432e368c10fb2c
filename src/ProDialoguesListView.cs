using Newtonsoft.Json.Linq;

/// <summary>
/// Private dialogues, one row per partner (ProUserDialogueMessageItemModel). chat.list carries
/// no request id, so every reply is this list's.
/// </summary>
public class ProDialoguesListView : ProListViewComponent
{
    protected override void RequestExecution()
    {
        Hlp.Request.DoGetDialoguesPM(this, page);
    }

    protected override void ResponseProccessing(string action, JObject args)
    {
        if (action == "chat.list.response")
        {
            Hlp.Callback.Run(() => { Populate(args); });
        }
    }
}
