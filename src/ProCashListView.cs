using Newtonsoft.Json.Linq;

/// <summary>
/// Payout history (ProSellItemModel rows). cash.list carries no request id.
/// </summary>
public class ProCashListView : ProListViewComponent
{
    protected override void RequestExecution()
    {
        Hlp.Request.DoCashList(this, page);
    }

    protected override void ResponseProccessing(string action, JObject args)
    {
        if (action == "cash.list.response")
        {
            Hlp.Callback.Run(() => { Populate(args); });
        }
    }
}
