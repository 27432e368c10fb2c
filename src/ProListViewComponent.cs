using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using SeldaLor;

/// <summary>
/// Paged list on a UniversalListView: a subclass sends the page request and picks its response,
/// this base shows the loading state, fills the rows and keeps the pager.
/// </summary>
public class ProListViewComponent : MonoBehaviour, Fenrelio.Event.IEventListener
{
    public UniversalListView listView;
    public InputField inputSearch;

    protected int page;
    protected int pages;
    protected string search = "";
    protected bool loading;
    protected bool initialized;

    /// <summary>
    /// Starts over from the first page with the current search. The list view's own Init runs
    /// only once, because its Clear would also drop the indicators shown right after it.
    /// </summary>
    public virtual void Init()
    {
        if (!initialized)
        {
            listView.Init(OnClickPrevPage, OnClickNextPage);
            initialized = true;
        }

        listView.OrderByDesc(Prepends);
        Reset();
        RequestPage(0, search);
    }

    public void RequestPage(int page, string search)
    {
        this.page = page;
        this.search = search ?? string.Empty;
        loading = true;

        listView.HideEndOfListIndicator();
        listView.ShowLoadingIndicator();
        RequestExecution();
    }

    public void Reset()
    {
        ClearList();
        page = 0;
        pages = 0;
        loading = false;

        listView.HideLoadingIndicator();
        listView.HideEndOfListIndicator();
        listView.SetPager(0, 0, 0);
    }

    public void OnClickNextPage()
    {
        if (!loading && page + 1 < pages)
        {
            RequestPage(page + 1, search);
        }
    }

    public void OnClickPrevPage()
    {
        if (!loading && page > 0)
        {
            RequestPage(page - 1, search);
        }
    }

    public void OnClickSearch()
    {
        Reset();
        RequestPage(0, inputSearch != null ? inputSearch.text.Trim() : search);
    }

    /// <summary>
    /// True for a list that grows upwards: rows are newest first, and a later page holds older
    /// rows that are put above the ones already shown (a chat).
    /// </summary>
    protected virtual bool Prepends
    {
        get { return false; }
    }

    protected virtual void RequestExecution()
    {
    }

    protected virtual void ResponseProccessing(string action, JObject args)
    {
    }

    protected virtual JArray Rows(JArray data)
    {
        return data;
    }

    /// <summary>
    /// Destroys the row items only; the list view's indicators stay and are reused.
    /// </summary>
    protected virtual void ClearList()
    {
        foreach (Transform child in listView.transform)
        {
            if (child.GetComponent<UniversalListItemView>() != null)
            {
                Destroy(child.gameObject);
            }
        }
    }

    public void Receive(string action, JObject args)
    {
        ResponseProccessing(action, args);
    }

    /// <summary>
    /// Main thread only. Pages = ceil(count / item_cnt); the pager takes the last page index.
    /// A list hidden meanwhile is skipped (its items and badges cannot find their views while
    /// inactive); showing it again requests anew.
    /// </summary>
    protected void Populate(JObject response)
    {
        if (!listView.gameObject.activeInHierarchy)
        {
            return;
        }

        loading = false;
        listView.HideLoadingIndicator();

        if (!Prepends || page == 0)
        {
            ClearList();
        }

        JArray data = response[Constants.RKData] as JArray ?? new JArray();
        int perPage = (int?)response[Constants.RKItemCount] ?? data.Count;
        int count = (int?)response[Constants.RKCount] ?? data.Count;

        pages = perPage > 0 ? (count + perPage - 1) / perPage : 0;
        listView.SetPager(page, perPage, Math.Max(0, pages - 1));
        listView.Populate(Rows(data));

        if (data.Count == 0)
        {
            listView.ShowEndOfListIndicator(Hlp.i18n(page == 0 ? Constants.R_LIST_EMPTY : Constants.R_LIST_FINISHED));
        }
    }
}
