using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using SeldaLor;

/// <summary>
/// Messages of one chat, oldest at the top: a later page holds older messages and goes above.
/// Each day's first message gets a date badge above it; bubbles are sized a frame after they
/// are placed.
/// </summary>
public class ProMessagesListView : ProListViewComponent
{
    protected int userId;
    protected int gameId;
    protected Dictionary<DateTime, GameObject> dayBadges = new Dictionary<DateTime, GameObject>();
    protected List<ProMessageModel> pendingLayout = new List<ProMessageModel>();
    protected List<ProMessageModel> readyLayout = new List<ProMessageModel>();

    public void SetParams(int userId, int gameId)
    {
        this.userId = userId;
        this.gameId = gameId;
    }

    public int RequestId()
    {
        return gameId > 0 ? Constants.IRMessagesGame : Constants.IRMessagesChat;
    }

    /// <summary>
    /// Appends a message at the bottom: one just sent or one that has just arrived.
    /// </summary>
    public void AddMessage(JObject message)
    {
        listView.HideEndOfListIndicator();
        listView.Add(message);
    }

    protected override bool Prepends
    {
        get { return true; }
    }

    protected override void RequestExecution()
    {
        Hlp.Request.DoGetMessagesPM(this, RequestId(), userId, gameId, page);
    }

    protected override void ResponseProccessing(string action, JObject args)
    {
        if (action == "chat.messages.response" && (int?)args["request_id"] == RequestId())
        {
            Hlp.Callback.Run(() => { Populate(args); });
        }
    }

    /// <summary>
    /// Newest first whatever the server's order: the list view puts each row above the last one.
    /// </summary>
    protected override JArray Rows(JArray data)
    {
        return new JArray(data.OrderByDescending(r => (string)r[Constants.RKCreated], StringComparer.Ordinal)
                              .ThenByDescending(r => (int?)r[Constants.RKId] ?? 0));
    }

    protected override void ClearList()
    {
        base.ClearList();

        foreach (GameObject badge in dayBadges.Values)
        {
            if (badge != null)
            {
                Destroy(badge);
            }
        }

        dayBadges.Clear();
        pendingLayout.Clear();
        readyLayout.Clear();
    }

    public void TimeProccess(GameObject item, string created)
    {
        DateTime time;
        if (UIStr.TryDate(created, out time))
        {
            PlaceDayBadge(item, time.Date);
        }
    }

    public void TimeTodayImediately(GameObject item, string created)
    {
        PlaceDayBadge(item, DateTime.Today);
    }

    public void AddForLayouting(ProMessageModel message)
    {
        pendingLayout.Add(message);
    }

    /// <summary>
    /// A message queued in one frame is sized in a later one, after its parent's layout.
    /// </summary>
    void Update()
    {
        foreach (ProMessageModel message in readyLayout)
        {
            if (message != null)
            {
                message.CalculateMessageWidth();
                message.FitMessageSize();
            }
        }

        readyLayout.Clear();
        List<ProMessageModel> swap = readyLayout;
        readyLayout = pendingLayout;
        pendingLayout = swap;
    }

    /// <summary>
    /// The day's badge stays directly above the day's topmost message: it is made when the day
    /// is new and moved up when an older message of that day lands above it.
    /// </summary>
    protected void PlaceDayBadge(GameObject item, DateTime day)
    {
        Transform parent = item.transform.parent;
        int index = item.transform.GetSiblingIndex();
        GameObject badge;

        if (!dayBadges.TryGetValue(day, out badge) || badge == null)
        {
            badge = Instantiate(Hlp.Scene.prefabListBadger, parent, false);
            Text text = badge.GetComponentInChildren<Text>();
            if (text != null)
            {
                text.text = UIStr.DayLabel(day);
            }
            dayBadges[day] = badge;
        }
        else if (badge.transform.GetSiblingIndex() < index)
        {
            return;
        }

        badge.transform.SetSiblingIndex(index);
    }
}
